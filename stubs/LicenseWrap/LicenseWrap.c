/* Stand-in for LicenseWrap.dll, the maker's native licence library that ObvoRio/src/TorsaLia/EllemexLicenseWrap.cs
   calls. It always refuses: no application or limitation is licensed, no update is offered, no branding is set.
   The C# side marshals bool as a 4-byte BOOL and calls with the platform's default convention (stdcall on 32-bit Windows). */
#ifdef _WIN32
#define LICENSE_API __declspec(dllexport) int __stdcall
#else
#define LICENSE_API int
#endif

LICENSE_API License_Check(int appId, int limitationId)
{
	return 0;
}

LICENSE_API License_CheckUpdate(int appId, int bForceUpdate)
{
	return 0;
}

LICENSE_API License_CheckBranding(int appId)
{
	return 0;
}

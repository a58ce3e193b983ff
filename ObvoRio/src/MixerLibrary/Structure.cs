using System;
using System.Runtime.InteropServices;
using System.Security;
 
namespace ObvoRio.MixerLibrary
{
    /// <summary>
    /// Structure contains information about the capabilities of a mixer device.
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910577.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 2)]
    public struct MIXERCAPS
    {
        /// <summary>
        /// Manufacturer identifier of the device driver for the mixer device. 
        /// </summary>
        public short wMid;

        /// <summary>
        /// Product identifier of the mixer device. 
        /// </summary>
        public short wPid;

        /// <summary>
        /// Version number of the driver for the mixer device. 
        /// </summary>
        public int vDriverVersion;

        /// <summary>
        /// The null-terminated string that contains the product name. 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szPname;

        /// <summary>
        /// Flags specifying mixer support information. 
        /// </summary>
        public int fdwSupport;

        /// <summary>
        /// Number of destinations that the device supports. 
        /// </summary>
        public int cDestinations;
    }
    
    /// <summary>
    /// Structure defining a single-control state.
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910692.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack=2)]
    public struct MIXERCONTROL
    {
        /// <summary>
        /// The size, in bytes, of the MIXERCONTROL structure. 
        /// </summary>
        public uint cbStruct;
        /// <summary>
        /// Unique control identifier for the control. 
        /// </summary>
        public uint dwControlID;
        /// <summary>
        /// Mixer control type. 
        /// </summary>
        public uint dwControlType;
        /// <summary>
        /// Control flags. 
        /// </summary>
        public uint fdwControl;
        /// <summary>
        /// Number of channels for a MULTIPLE control. 
        /// </summary>
        public uint cMultipleItems;
        /// <summary>
        /// Null-terminated string that contains the short name of the control.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr,SizeConst = 16)]
        public string szShortName;
        /// <summary>
        /// Null-terminated string that contains the full name of the control. 
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string szName;

        /// <summary>
        /// MIXERCONTROL_BOUNDS   Bounds; Union. Size of control range. 
        /// </summary> 
        public MIXERCONTROL_BOUNDS Bounds;
        /// <summary>
        /// Metrics union.
        /// </summary>
        public MIXERCONTROL_METRICS Metrics;
    }

    /// <summary>
    /// Structure defining mixer control state for MixerGetControlData 
    /// or MixerSetControlData functions.
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910696.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 2)]
    public struct MIXERCONTROLDETAILS
    {
        /// <summary>
        /// Size, in bytes, of the MIXERCONTROLDETAILS structure. 
        /// </summary>
        [FieldOffset(0)]
        public uint cbStruct;    
       /// <summary>
        /// Control identifier for this MIXERCONTROLDETAILS structure. 
        /// </summary>
        [FieldOffset(4)]
        public uint dwControlID;  
        /// <summary>
        /// Number of channels for this structure. 
        /// </summary>
        [FieldOffset(8)]
        public uint cChannels;    
        /// <summary>
        /// Window owner handle.
        /// </summary>
        [FieldOffset(12)]
        public IntPtr hwndOwner;      
        /// <summary>
        /// Number of channels for a MULTIPLE control. 
        /// </summary>
        [FieldOffset(12)]
        public uint cMultipleItems;   
        /// <summary>
        /// Size, in bytes, of a single channel. 
        /// </summary>
        [FieldOffset(16)]
        public uint cbDetails; 
        /// <summary>
        /// For details of the paDetails member,as described for the STRUCT_TYPE value
        /// definition in this table. 
        /// </summary>
        [FieldOffset(20)]
        public IntPtr paDetails;
    }
    //http://forums.ni.com/t5/LabVIEW/Microsoft-Windows-Multimedia-Mixer/m-p/638520
    /// <summary>
    /// Structure defining mixer control state for 64 bits system.
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910696.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 2)]
    public struct MIXERCONTROLDETAILS64
    {
        /// <summary>
        /// Size, in bytes, of the MIXERCONTROLDETAILS structure. 
        /// </summary>
        [FieldOffset(0)]
        public uint cbStruct;    
       /// <summary>
        /// Control identifier for this MIXERCONTROLDETAILS structure. 
        /// </summary>
        [FieldOffset(4)]
        public uint dwControlID;  
        /// <summary>
        /// Number of channels for this structure. 
        /// </summary>
        [FieldOffset(8)]
        public uint cChannels;    
        /// <summary>
        /// Window owner handle.
        /// </summary>
        [FieldOffset(12)]
        public IntPtr hwndOwner;      
        /// <summary>
        /// Number of channels for a MULTIPLE control. 
        /// </summary>
        [FieldOffset(12)]
        public uint cMultipleItems;   
        /// <summary>
        /// Size, in bytes, of a single channel. 
        /// </summary>
        [FieldOffset(20)]
        public uint cbDetails; 
        /// <summary>
        /// For details of the paDetails member,as described for the STRUCT_TYPE value
        /// definition in this table. 
        /// </summary>
        [FieldOffset(24)]
        public IntPtr paDetails;
    }

    /// <summary>
    /// Structure defining the value of a Boolean (on/off) control. 
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910693.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 2)]
    public struct MIXERCONTROLDETAILS_BOOLEAN
    {
        /// <summary>
        /// Value of a Boolean control.
        /// </summary>
        public uint fValue;   
    }

    /// <summary>
    /// Structure defining the frontend’s description of a MULTIPLE list control item.
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910694.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 2)]
    public struct MIXERCONTROLDETAILS_LISTTEXT
    {
        /// <summary>
        /// First user-defined value. 
        /// </summary>
        public uint dwParam1;
        /// <summary>
        /// Second user-defined value. 
        /// </summary>
        public uint dwParam2; 
        /// <summary>
        /// Name of the MULTIPLE control item.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string szName;  
    }

    /// <summary>
    /// Structure defining the value of an integer control whose 
    /// minimum and maximum values are not explicitly defined. 
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910705.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct MIXERCONTROLDETAILS_SIGNED
    {
        /// <summary>
        /// Signed value of the control.
        /// </summary>
        public int value;    
    }


    /// <summary>
    /// Structure defining the value of an unsigned integer control.
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910707.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct MIXERCONTROLDETAILS_UNSIGNED
    {
        /// <summary>
        /// Unsigned value of the control.
        /// </summary>
        public uint dwValue;    
    }

    /// <summary>
    /// Structure defining the bounds of a mixer control. 
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa910701.aspx
    /// </remarks>
    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
    public struct MIXERCONTROL_BOUNDS
    {
        /// <summary>
        /// Minimum value for a MIXERCONTROL_CONTROLTYPE_SIGNED control.
        /// </summary>
        [FieldOffset(0)]
        public int lMinimum;
        /// <summary>
        /// Maximum value for a MIXERCONTROL_CONTROLTYPE_SIGNED control.
        /// </summary>
        [FieldOffset(4)]
        public int lMaximum;
        /// <summary>
        /// Minimum value for a MIXERCONTROL_CONTROLTYPE_UNSIGNED control.
        /// </summary>
        [FieldOffset(0)]
        public uint dwMinimum;
        /// <summary>
        /// Maximum value for a MIXERCONTROL_CONTROLTYPE_UNSIGNED control.
        /// </summary>
        [FieldOffset(4)]
        public uint dwMaximum;
        /// <summary>
        /// Reserved.
        /// </summary>
        [FieldOffset(0)]
        public uint dwReserved1;
        /// <summary>
        /// Reserved.
        /// </summary>
        [FieldOffset(4)]
        public uint dwReserved2;
        /// <summary>
        /// Reserved.
        /// </summary>
        [FieldOffset(8)]
        public uint dwReserved3;
        /// <summary>
        /// Reserved.
        /// </summary>
        [FieldOffset(12)]
        public uint dwReserved4;
        /// <summary>
        /// Reserved.
        /// </summary>
        [FieldOffset(16)]
        public uint dwReserved5;
        /// <summary>
        /// Reserved.
        /// </summary>
        [FieldOffset(20)]
        public uint dwReserved6;
    }

    /// <summary>
    /// Structure defining mixer control metrics.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct MIXERCONTROL_METRICS { 
        [FieldOffset(0)]
        uint cSteps;
        [FieldOffset(0)]
        uint cbCustomData;
        [FieldOffset(0)]
        uint dwReserved1;
        [FieldOffset(4)]
        uint dwReserved2;
        [FieldOffset(8)]
        uint dwReserved3;
        [FieldOffset(12)]
        uint dwReserved4;
        [FieldOffset(16)]
        uint dwReserved5;
        [FieldOffset(20)]
        uint dwReserved6;
    }

}

namespace PlaybackLibrary
{
    public enum PlaybackErrorCode
    {
        Success,
        FatalOnStartup,
        InvalidArgument,
        RegionCodeError,
        CopyProtected,
        UnknownError,
        IOException,
        ComException,
        PatentActivationTimeout,
        LicenseFailure,
        InternalError,
    }

    enum MouseEvent
    {
        LeftMouseDown,
        LeftMouseUp,
        RightMouseDown,
        RightMouseUp,
        MiddleMouseDown,
        MiddleMouseUp,
        MouseMove,
        MouseEnter,
        MouseLeave
    }

    struct MouseEventParameter
    {
        public System.Windows.Point position;
        public MouseEvent mouseEvent;
    }
}

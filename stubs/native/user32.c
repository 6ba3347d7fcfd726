/* Stand-in for Windows' user32.dll, shared by every part: only the functions the parts call. */
void *RegisterDeviceNotification(void *recipient, void *filter, int flags)
{
    return (void *)0x0de0;
}

int UnregisterDeviceNotification(void *handle)
{
    return handle == (void *)0x0de0;
}

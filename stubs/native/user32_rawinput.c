/* Stand-in for user32's raw-input registration (RegisterRawInputDevices), which 016's match and
 * scan forms call to tell scanners from keyboards. X11 has no raw-input device interface, so
 * registration fails (returns FALSE) as on a system without it; the forms then read keys as usual. */
int RegisterRawInputDevices(const void *devices, unsigned int count, unsigned int size)
{
    (void)devices; (void)count; (void)size;
    return 0;
}

/*
 * Tests that RegistryUnit keeps a permission choice only while the GUID saved with it matches the
 * GUID under LocalMachine, using the same subkey in both hives. Clear runs before and after the
 * test, so it starts with neither GUID nor choice and leaves none behind; writing LocalMachine
 * needs the rights to do so.
 */
using System;
using GamingOSDPermissionSelector.Helper;
using Microsoft.Win32;
using Xunit;

public class GamingOSDPermissionSelectorTests : IDisposable
{
    private const string Path = @"Software\PELRAVEL\GamingMonitor";

    private static void Clear()
    {
        using (var user = Registry.CurrentUser.CreateSubKey(Path))
        {
            // false lets DeleteValue pass over a value that isn't there.
            user.DeleteValue("GUID", false);
            user.DeleteValue("GamingOSDPermissionValue", false);
        }
        using (var machine = Registry.LocalMachine.CreateSubKey(Path))
            machine.DeleteValue("GUID", false);
    }

    public GamingOSDPermissionSelectorTests()
    {
        Clear();
    }

    public void Dispose()
    {
        Clear();
    }

    [Fact]
    public void RegistryUnit_RemembersAChoiceForTheMachineGUIDOnly()
    {
        // With nothing stored the check is false and the choice reads as None.
        Assert.False(RegistryUnit.CheckSelectorGUID());
        Assert.Equal(RegistryUnit.PermissionType.None, RegistryUnit.CheckSelectedPermission());

        // without the machine GUID nothing is saved
        RegistryUnit.SetSelectedPermissionGUID(RegistryUnit.PermissionType.Complete);
        Assert.False(RegistryUnit.CheckSelectorGUID());

        using (var machine = Registry.LocalMachine.CreateSubKey(Path))
            machine.SetValue("GUID", "{4F1B7C2E-0000-4000-8000-000000000001}");
        // Once the machine GUID exists, saving records the choice against it.
        RegistryUnit.SetSelectedPermissionGUID(RegistryUnit.PermissionType.Complete);
        Assert.True(RegistryUnit.CheckSelectorGUID());
        Assert.Equal(RegistryUnit.PermissionType.Complete, RegistryUnit.CheckSelectedPermission());

        // a reinstall gives the machine another GUID: the remembered choice no longer counts
        using (var machine = Registry.LocalMachine.CreateSubKey(Path))
            machine.SetValue("GUID", "{4F1B7C2E-0000-4000-8000-000000000002}");
        Assert.False(RegistryUnit.CheckSelectorGUID());
    }
}

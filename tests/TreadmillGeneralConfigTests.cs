/*
 * Checks TreadmillGeneralConfig against a TreadmillDevice whose public fields hold the device's
 * state. Each test builds a fresh device, sets its fields and wraps it. It then reads values back
 * through the proxy's ref arguments and return status, or checks the device fields after a set
 * action. Events are driven from the device side: SetVariable reaches ErrorChanged through the
 * callbacks the proxy registers.
 */
using System;
using System.Collections.Generic;
using XDOP.schemas_galdevia_org.service;
using XDOPLib;
using Xunit;

public class TreadmillGeneralConfigTests
{
    /// <summary>
    /// Carries no version suffix; each test appends :1, :3 and so on as it needs.
    /// </summary>
    const string BaseType = "urn:schemas-galdevia-org:service:TreadmillGeneralConfig";

    /// <summary>
    /// Defaults to version 1 with the id treadmill-1, which LoadServiceReportsStartAndEnd expects
    /// in its notices.
    /// </summary>
    static TreadmillDevice Device(string serviceType = BaseType + ":1")
    {
        return new TreadmillDevice(serviceType, "treadmill-1");
    }

    [Fact]
    public void TakesVersionOneAndHigherAndRefusesOtherTypesAndVersions()
    {
        // ServiceType hands back the device's string unchanged, and version 3 is accepted as well
        // as version 1.
        Assert.Equal(BaseType + ":1", new TreadmillGeneralConfig(Device()).ServiceType);
        Assert.Equal(BaseType + ":3", new TreadmillGeneralConfig(Device(BaseType + ":3")).ServiceType);
        // A different service, version 0 and a non-numeric version are each refused with 1062 in
        // the message.
        foreach (string refused in new[] { "urn:schemas-galdevia-org:service:TreadmillMotion:1", BaseType + ":0", BaseType + ":one" })
        {
            XDOPAPIException e = Assert.Throws<XDOPAPIException>(() => new TreadmillGeneralConfig(Device(refused)));
            Assert.Contains("1062", e.Message);
        }
    }

    [Fact]
    public void IsServiceOfTypeMatchesAnyVersionOfTheTypeOnly()
    {
        TreadmillGeneralConfig config = new TreadmillGeneralConfig(Device());
        Assert.True(config.IsServiceOfType(BaseType + ":7"));
        Assert.False(config.IsServiceOfType("urn:schemas-galdevia-org:service:TreadmillMotion:1"));
        // An empty string and the bare name without its urn prefix both fail.
        Assert.False(config.IsServiceOfType(""));
        Assert.False(config.IsServiceOfType("TreadmillGeneralConfig"));
    }

    [Fact]
    public void LoadServiceReportsStartAndEnd()
    {
        TreadmillGeneralConfig config = new TreadmillGeneralConfig(Device());
        List<string> notices = new List<string>();
        config.ServiceLoading += (id, start) => notices.Add(id + ":" + start);
        Assert.False(config.ServiceLoaded);
        config.LoadService();
        Assert.Equal(new[] { "treadmill-1:True", "treadmill-1:False" }, notices);
        Assert.True(config.ServiceLoaded);
    }

    [Fact]
    public void GetActionsHandBackTheDeviceValues()
    {
        TreadmillDevice device = Device();
        // Each field gets a distinct value from 3 to 9, so a swapped pair would fail.
        device.Type = 3; device.SubType = 4; device.FlashType = 5; device.FlashSubType = 6;
        device.ControlError = 7; device.DriveError = 8; device.ElevatorError = 9;
        device.FirmwareVersion = "2.14";
        // Only the last of the 16 bytes is set, so a shortened or unfilled mask fails the
        // comparison at the end.
        device.LockMask[15] = 0x80;
        TreadmillGeneralConfig config = new TreadmillGeneralConfig(device);
        byte a = 0, b = 0, c = 0;
        config.GetType(ref a, ref b);
        Assert.Equal((3, 4), (a, b));
        config.GetDefaultType(ref a, ref b);
        Assert.Equal((5, 6), (a, b));
        config.GetErrors(ref a, ref b, ref c);
        Assert.Equal((7, 8, 9), (a, b, c));
        string version = null;
        config.GetFirmwareVersion(ref version);
        Assert.Equal("2.14", version);
        byte[] mask = null;
        Assert.Equal(new[] { TreadmillDevice.CAPI_ACK }, config.GetLockMask(ref mask));
        // Compares contents, since the device hands out a copy of its mask.
        Assert.Equal(device.LockMask, mask);
    }

    [Fact]
    public void GetOEMCodeAcksASetCodeAndNaksNone()
    {
        TreadmillDevice device = Device();
        TreadmillGeneralConfig config = new TreadmillGeneralConfig(device);
        byte code = 0;
        // A fresh device has no OEM code, so the answer is NAK and code is 0.
        Assert.Equal(TreadmillDevice.CAPI_NAK, config.GetOEMCode(ref code));
        device.OEMCode = 42;
        Assert.Equal(TreadmillDevice.CAPI_ACK, config.GetOEMCode(ref code));
        Assert.Equal(42, code);
    }

    [Fact]
    public void ClockAndSerialNumberReadBackWhatWasSet()
    {
        TreadmillGeneralConfig config = new TreadmillGeneralConfig(Device());
        // The order is sec, min, hrs, day, month, year; the distinct values catch a swap.
        config.SetRTCTime(5, 30, 14, 13, 12, 2026);
        byte sec = 0, min = 0, hrs = 0, day = 0, month = 0;
        ushort year = 0;
        config.GetRTCTime(ref sec, ref min, ref hrs, ref day, ref month, ref year);
        Assert.Equal((5, 30, 14, 13, 12, 2026), (sec, min, hrs, day, month, year));
        // The trailing 1 and 2 are not part of what GetSerialNumber returns.
        config.SetSerialNumber('A', 'B', 'C', 12345678, 1, 2);
        char c1 = ' ', c2 = ' ', c3 = ' ';
        uint num8 = 0;
        config.GetSerialNumber(ref c1, ref c2, ref c3, ref num8);
        Assert.Equal(('A', 'B', 'C', 12345678u), (c1, c2, c3, num8));
    }

    [Fact]
    public void SetFailSafeTimeoutHandsBackTheOldTimeout()
    {
        TreadmillDevice device = Device();
        device.FailSafeTimeout = 10;
        TreadmillGeneralConfig config = new TreadmillGeneralConfig(device);
        byte old = 0;
        config.SetFailSafeTimeout(30, ref old);
        // The old value is read before the new one is stored, so each call returns the previous
        // setting: 10, then 30.
        Assert.Equal(10, old);
        config.SetFailSafeTimeout(60, ref old);
        Assert.Equal(30, old);
    }

    [Fact]
    public void SetProtocolParamsReachesTheDevice()
    {
        TreadmillDevice device = Device();
        new TreadmillGeneralConfig(device).SetProtocolParams(true, false, true);
        // The pattern true, false, true shows each flag landing in its own field.
        Assert.Equal((true, false, true), (device.ProcessChecksum, device.AppendCRLF, device.OutputDescNames));
    }

    [Fact]
    public void ErrorChangedFollowsTheDeviceUntilTheLastHandlerLeaves()
    {
        TreadmillDevice device = Device();
        TreadmillGeneralConfig config = new TreadmillGeneralConfig(device);
        List<byte> first = new List<byte>(), second = new List<byte>();
        OnChangeTreadmillGeneralConfigError toFirst = v => first.Add(v), toSecond = v => second.Add(v);
        config.ErrorChanged += toFirst;
        device.SetVariable("Error", (byte)7);
        Assert.Equal(new byte[] { 7 }, first);
        Assert.Equal(7, config.Error);
        config.ErrorChanged += toSecond;
        // second already holds 7 without a further change to the device.
        Assert.Equal(new byte[] { 7 }, second);
        config.ErrorChanged -= toFirst;
        config.ErrorChanged -= toSecond;
        // With both handlers gone, the change to 9 reaches neither list.
        device.SetVariable("Error", (byte)9);
        Assert.Equal(new byte[] { 7 }, first);
        Assert.Equal(new byte[] { 7 }, second);
        // Subscribing again registers one callback anew: one call per change.
        config.ErrorChanged += toFirst;
        device.SetVariable("Error", (byte)3);
        Assert.Equal(new byte[] { 7, 3 }, first);
    }
}

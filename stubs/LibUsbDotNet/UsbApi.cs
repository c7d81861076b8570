/*
 * Stand-in for the LibUsbDotNet 2.2 USB library; it is NOT the real library and talks to no USB hardware.
 * It holds only the members DP12_PC calls (UsbInterface.cs), with the names, signatures and namespaces those
 * callers use, written from the calls. Every device found, opened, read or written is the simulated DSP in
 * SimulatedDsp.cs.
 */
using System;
using System.Collections.Generic;
using LibUsbDotNet.Main;
using LibUsbDotNet.Simulated;

namespace LibUsbDotNet
{
    public interface IUsbDevice
    {
        bool SetConfiguration(byte config);
        bool ClaimInterface(int interfaceId);
        bool ReleaseInterface(int interfaceId);
    }

    public abstract class UsbDevice
    {
        public static UsbRegistryList AllDevices { get; } = new UsbRegistryList();
        public static void Exit() { }
        public abstract bool IsOpen { get; }
        public abstract bool Close();
        public abstract UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointId);
        public abstract UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointId);
    }

    /// <summary>IN endpoint. Read waits up to the timeout; Abort, Dispose or Close from another thread end the wait.</summary>
    public class UsbEndpointReader : IDisposable
    {
        internal readonly SimulatedDsp.Link link;
        internal bool disposed;
        internal int abortSeq;
        internal UsbEndpointReader(SimulatedDsp.Link link) { this.link = link; }
        public bool DataReceivedEnabled { get; set; }
        public ErrorCode Read(byte[] buffer, int timeout, out int transferLength) => SimulatedDsp.ReadIn(this, buffer, timeout, out transferLength);
        public bool Abort() => SimulatedDsp.Abort(this, false);
        public bool Flush() => SimulatedDsp.FlushIn(this);
        public void Dispose() => SimulatedDsp.Abort(this, true);
    }

    /// <summary>OUT endpoint. Each Write hands its bytes to the simulated device at once.</summary>
    public class UsbEndpointWriter : IDisposable
    {
        internal readonly SimulatedDsp.Link link;
        internal bool disposed;
        internal UsbEndpointWriter(SimulatedDsp.Link link) { this.link = link; }
        public ErrorCode Write(byte[] buffer, int offset, int count, int timeout, out int transferLength)
        {
            transferLength = 0;
            if (disposed) return ErrorCode.IoCancelled;
            return SimulatedDsp.WriteOut(link, buffer, offset, count, out transferLength);
        }
        public bool Flush() => true;
        public bool Abort() => true;
        public void Dispose() { disposed = true; }
    }
}

namespace LibUsbDotNet.Main
{
    public enum ReadEndpointID : byte { }
    public enum WriteEndpointID : byte { }

    /// <summary>None is what the callers test; the other values are what the stand-in returns otherwise.</summary>
    public enum ErrorCode { None = 0, IoTimedOut, IoCancelled, DeviceNotFound }

    public class EndpointDataEventArgs : EventArgs
    {
        internal EndpointDataEventArgs(byte[] buffer, int count) { Buffer = buffer; Count = count; }
        public byte[] Buffer { get; }
        public int Count { get; }
    }

    public class UsbDeviceFinder
    {
        public UsbDeviceFinder(int vid, int pid) { Vid = vid; Pid = pid; }
        internal int Vid { get; }
        internal int Pid { get; }
    }

    public class UsbRegistryList
    {
        internal UsbRegistryList() { }
        /// <summary>The registry entry of the simulated DSP when it is attached and matches; otherwise null.</summary>
        public UsbRegistry Find(UsbDeviceFinder finder) =>
            finder != null && finder.Vid == SimulatedDsp.Vid && finder.Pid == SimulatedDsp.Pid && SimulatedDsp.Attached ? new UsbRegistry() : null;
    }

    public class UsbRegistry
    {
        internal UsbRegistry() { }
        public bool Open(out UsbDevice usbDevice)
        {
            usbDevice = SimulatedDsp.Open();
            return usbDevice != null;
        }
    }
}

namespace LibUsbDotNet.DeviceNotify
{
    public enum EventType { DeviceArrival, DeviceRemoveComplete }

    public class UsbDeviceNotifyInfo
    {
        internal UsbDeviceNotifyInfo(int vid, int pid) { IdVendor = vid; IdProduct = pid; }
        public int IdVendor { get; }
        public int IdProduct { get; }
    }

    public class DeviceNotifyEventArgs : EventArgs
    {
        internal DeviceNotifyEventArgs(EventType type, UsbDeviceNotifyInfo device) { EventType = type; Device = device; }
        public EventType EventType { get; }
        public UsbDeviceNotifyInfo Device { get; }
    }

    public interface IDeviceNotifier
    {
        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
    }

    public static class DeviceNotifier
    {
        static readonly List<Notifier> all = new List<Notifier>();

        public static IDeviceNotifier OpenDeviceNotifier()
        {
            var n = new Notifier();
            lock (all) all.Add(n);
            return n;
        }

        /// <summary>Called by the simulated device only when it restarts (upgrade), on its own thread.</summary>
        internal static void Raise(EventType type)
        {
            Notifier[] list;
            lock (all) list = all.ToArray();
            var info = new UsbDeviceNotifyInfo(SimulatedDsp.Vid, SimulatedDsp.Pid);
            foreach (var n in list) n.Fire(new DeviceNotifyEventArgs(type, info));
        }

        sealed class Notifier : IDeviceNotifier
        {
            public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
            internal void Fire(DeviceNotifyEventArgs e) => OnDeviceNotify?.Invoke(this, e);
        }
    }
}

namespace LibUsbDotNet.Info
{
    // The callers only import this namespace (Form1.DspRead.cs, Form1.DataTypes.cs); nothing in it is used.
    internal static class NamespaceAnchor { }
}

/*
 * Simulated DSP: a plain software stand-in for the USB audio DSP (VID 0x1483, PID 0x1095), NOT the real
 * hardware or its firmware. It is attached from the start and speaks the frames of DP12_PC (PackUsbData.cs,
 * CRC_Get.cs, UsbInterface.cs): it checks each frame's CRC, keeps every block it is sent, answers each read
 * (0x0F) with the full record built from what it holds, streams level meters (0x13) while asked to, and acts as
 * boot loader for a firmware upgrade (FormUpgrateMcu.cs). There are no canned answers. Byte layouts follow the
 * Pack=1 structs in Form1.MenuAndWindow.cs and Form1.DataTypes.cs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.Main;

namespace LibUsbDotNet.Simulated
{
    public static class SimulatedDsp
    {
        internal const int Vid = 0x1483, Pid = 0x1095;
        const uint BlankVersion = 0x00010000;   // firmware 1.0 (high 16 bits major, low 16 bits minor)
        const byte InPaths = 16, OutPaths = 16; // the config holds 16x16 hi/low mix and 16 outputs
        const double TestLevel = 0.5;           // steady signal (linear, -6 dBFS) the meters start from

        // Record offsets (StructDspCfg, StructRunStatus, StructMcuRun, StructEqAndPassBand).
        const int CfgMix = 412, CfgAuxMix = 1436, CfgOut = 1692, CfgGroupPath = 1964, CfgLinkGroups = 1968;
        const int EqLen = 872, PbLen = 168, FluxPbLen = 448;

        static readonly object Gate = new object();
        // Product id at start: hex in SIMULATED_DSP_PRODUCT_ID (22000000 for the Flux build), else 0x80000000 (MP6X).
        static uint productIdSetting = Convert.ToUInt32(Environment.GetEnvironmentVariable("SIMULATED_DSP_PRODUCT_ID") ?? "80000000", 16);
        static byte commVersionSetting = 5;     // >= 5: the PC sends auto-mute gates
        static uint productId, version;
        static bool boot, attached = true, meters;
        static int generation, restartSeq;
        static byte crcRight;
        static byte[] cfg, run, mcu, psw;
        static readonly byte[][] eq = new byte[68][], pb = new byte[68][], fluxPb = new byte[68][];
        static byte[] image;
        static int imageLen, binLen;
        static readonly Queue<byte> toPc = new Queue<byte>();
        static readonly Timer meterTimer = new Timer(_ => MeterTick(), null, 100, 100);

        static SimulatedDsp() { Reset(); }

        /// <summary>Product id the device reports (must hold the build's ManuMaskId bits). Default 0x80000000 (MP6X)
        /// or SIMULATED_DSP_PRODUCT_ID; set 0x22000000 for the Flux build. Setting it changes the held id at once.</summary>
        public static uint ProductId
        {
            get { return productIdSetting; }
            set { lock (Gate) { productIdSetting = value; productId = value; } }
        }

        /// <summary>Communication version the application reports (product detail byte 72). Default 5; the PC
        /// reads nothing below 4 and sends no auto-mute gates below 5. Kept over Reset, like ProductId.</summary>
        public static byte CommunicationVersion
        {
            get { return commVersionSetting; }
            set { lock (Gate) commVersionSetting = value; }
        }

        /// <summary>Power-on blank factory state: application running, attached, meters off, nothing queued.</summary>
        public static void Reset()
        {
            lock (Gate)
            {
                productId = productIdSetting; version = BlankVersion;
                boot = false; attached = true; meters = false; restartSeq++;
                crcRight = 0; image = null; imageLen = binLen = 0;
                toPc.Clear();
                FactorySettings();
                Monitor.PulseAll(Gate);
            }
        }

        /// <summary>The record the device holds for read sub-command <paramref name="sub"/> (1..6; 3 and 6 per
        /// memory 0..3 and path 0..16), or 0x13 for the current meter levels. A copy; null when there is none.</summary>
        public static byte[] Record(int sub, int mem = 0, int path = 0) { lock (Gate) return Payload(sub, mem, path); }

        // Blank settings. Zero everywhere except where the PC rejects or misreads zero:
        static void FactorySettings()
        {
            cfg = new byte[2000];   // mix cells 0 (= mixed at 0 dB), outputs muted at 0 dB, no delay, no groups
            run = new byte[16];     // not muted, source High, memory 1, main volume 0 dB, group gains 0
            mcu = new byte[136];
            mcu[2] = 0x3F;          // allowed sources: the PC keeps at least one ticked; all six, as the product has them
            mcu[3] = 0x01;          // allowed memories: at least one; memory 1, the one selected
            psw = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }; // no password
            // EQ bands: frequency 0 is no band and Q 0 is out of range (the PC forces it to 20), so each band
            // gets the PC's own blank band: its 31 log-spaced frequencies 20 Hz..20 kHz, gain 0, Q 4.3.
            double fMin = 10 * Math.Log10(20), fMax = 10 * Math.Log10(20000), df = (fMax - fMin) / 30;
            for (int k = 0; k < 68; k++)
            {
                eq[k] = new byte[EqLen];
                for (int i = 0; i < 31; i++)
                {
                    PutU16(eq[k], 28 * i, (int)Math.Pow(10, (fMin + df * i) / 10.0));
                    eq[k][28 * i + 4] = 43;
                }
                // Pass band: the PC reads low 20 Hz / high 20 kHz as "filter off"; 0 Hz would be an active filter.
                pb[k] = new byte[PbLen];
                PutU16(pb[k], 0, 20); PutU16(pb[k], 2, 20000);
                // Flux filters: type 2 is "unused" (type 0 would be an active filter); 20 Hz, the lowest frequency.
                fluxPb[k] = new byte[FluxPbLen];
                for (int f = 0; f < 8; f++) { PutU32(fluxPb[k], 56 * f, 20); fluxPb[k][56 * f + 13] = 2; }
            }
        }

        // ---- what the USB stand-in calls ----

        internal sealed class Link : UsbDevice, IUsbDevice
        {
            internal readonly int gen;
            internal bool closed;
            internal Link(int gen) { this.gen = gen; }
            public override bool IsOpen => !closed;
            public override bool Close() { lock (Gate) { closed = true; Monitor.PulseAll(Gate); } return true; }
            public override UsbEndpointReader OpenEndpointReader(ReadEndpointID id) => new UsbEndpointReader(this);
            public override UsbEndpointWriter OpenEndpointWriter(WriteEndpointID id) => new UsbEndpointWriter(this);
            public bool SetConfiguration(byte config) => Alive(this);
            public bool ClaimInterface(int interfaceId) => Alive(this);
            public bool ReleaseInterface(int interfaceId) => Alive(this);
        }

        internal static bool Attached { get { lock (Gate) return attached; } }
        static bool Alive(Link l) { lock (Gate) return !l.closed && attached && l.gen == generation; }

        internal static UsbDevice Open() { lock (Gate) return attached ? new Link(generation) : null; }

        internal static ErrorCode ReadIn(UsbEndpointReader r, byte[] buf, int timeout, out int len)
        {
            len = 0;
            lock (Gate)
            {
                int seq = r.abortSeq;
                DateTime end = DateTime.UtcNow.AddMilliseconds(Math.Max(0, timeout));
                while (true)
                {
                    if (r.disposed || r.link.closed || r.abortSeq != seq) return ErrorCode.IoCancelled;
                    bool alive = Alive(r.link);
                    if (alive && toPc.Count > 0) break;
                    TimeSpan left = end - DateTime.UtcNow;
                    // A gone device also waits the timeout out, so a polling reader does not spin.
                    if (left <= TimeSpan.Zero) return alive ? ErrorCode.IoTimedOut : ErrorCode.DeviceNotFound;
                    Monitor.Wait(Gate, left);
                }
                while (len < buf.Length && toPc.Count > 0) buf[len++] = toPc.Dequeue();
                return ErrorCode.None;
            }
        }

        internal static bool Abort(UsbEndpointReader r, bool dispose)
        {
            lock (Gate) { r.abortSeq++; if (dispose) r.disposed = true; Monitor.PulseAll(Gate); }
            return true;
        }

        internal static bool FlushIn(UsbEndpointReader r)
        {
            lock (Gate) { if (Alive(r.link)) toPc.Clear(); }
            return true;
        }

        /// <summary>Takes the written bytes: each well-formed frame with a good CRC is handled, anything else
        /// (such as the 8 zero bytes of the "can it receive" test) is accepted and ignored.</summary>
        internal static ErrorCode WriteOut(Link link, byte[] buf, int offset, int count, out int len)
        {
            len = 0;
            lock (Gate)
            {
                if (!Alive(link)) return ErrorCode.DeviceNotFound;
                int p = offset, end = offset + count;
                while (end - p >= 8)
                {
                    int l = buf[p + 2] | buf[p + 3] << 8;
                    if (buf[p] != 0x55 || buf[p + 1] != 0xAA || l < 4 || (l & 3) != 0 || p + 8 + l > end) { p++; continue; }
                    if (Crc(buf, p + 4, l, true) == GetU32(buf, p + 4 + l))
                    {
                        var content = new byte[l];
                        Buffer.BlockCopy(buf, p + 4, content, 0, l);
                        if (boot) BootFrame(content); else AppFrame(content);
                    }
                    p += 8 + l;
                }
                len = count;
                return ErrorCode.None;
            }
        }

        // ---- the application ----

        static void AppFrame(byte[] c)
        {
            if (c.Length < 8) return;
            byte cmd = c[0], mem = c[1], src = c[2], path = c[3];
            int k = mem < 4 && path <= 16 ? mem * 17 + path : -1;
            switch (cmd)
            {
                case 0x06: if (k >= 0) Put(fluxPb[k], 0, c, FluxPbLen); break;               // Flux high/low pass
                case 0x07:                                                                     // masks and priority
                    if (c.Length < 12) break;
                    run[2] = src; run[3] = mem;                                                // the head names the current source and memory
                    mcu[2] = c[4]; mcu[3] = c[5]; mcu[13] = c[7];
                    Buffer.BlockCopy(c, 8, mcu, 16, 4); break;
                case 0x08: if (src >= 2 && src <= 5) Put(cfg, CfgAuxMix + 64 * (src - 2), c, 64); break;
                case 0x09: if (src <= 5) Put(cfg, 4 + 68 * src, c, 68); break;              // input config
                case 0x0A: if (src <= 1) Put(cfg, CfgMix + 512 * src, c, 512); break;
                case 0x0B:                                                                     // output memory + group data
                    if (mem > 3 || c.Length < 80) break;
                    Put(cfg, CfgOut + 68 * mem, c, 68);
                    Buffer.BlockCopy(c, 72, run, 6, 4);
                    Buffer.BlockCopy(c, 76, cfg, CfgGroupPath, 4); break;
                case 0x0C: Put(run, 0, c, 16); break;
                case 0x0D: if (k >= 0) Put(pb[k], 0, c, PbLen); break;
                case 0x0E: if (k >= 0) Put(eq[k], 0, c, EqLen); break;
                case 0x0F:                                                                     // read: reply head.code = sub
                    var reply = c[4] == 0x13 ? null : Payload(c[4], mem, path);
                    if (reply != null) Send(c[4], mem, src, path, reply);
                    break;
                case 0x10: Config(c); break;
                case 0x11: if (c[4] == 4) Restart(true); break;                               // 5 and 6 only name a mode
                case 0x12:                                                                     // group volume
                    if (c.Length < 12) break;
                    Buffer.BlockCopy(c, 4, run, 6, 4);
                    Buffer.BlockCopy(c, 8, cfg, CfgGroupPath, 4); break;
            }
        }

        static void Config(byte[] c)
        {
            if (c.Length < 40) return;
            byte d1 = c[5];
            switch (c[4])
            {
                case 1: FactorySettings(); break;
                case 2:                                                   // auto mute on/off and gates (0xFF: not sent)
                    mcu[15] = d1;
                    for (int i = 0; i < 4; i++) if (c[8 + i] != 0xFF) mcu[52 + i] = c[8 + i];
                    break;
                case 3: if (d1 == 1) meters = true; else if (d1 == 2) meters = false; break;
                case 4: Buffer.BlockCopy(c, 8, psw, 0, 8); break;
                case 5: Buffer.BlockCopy(c, 8, cfg, CfgLinkGroups, 32); break;
            }
        }

        static byte[] Payload(int sub, int mem, int path)
        {
            int k = mem >= 0 && mem < 4 && path >= 0 && path <= 16 ? mem * 17 + path : -1;
            switch (sub)
            {
                case 1: return (byte[])cfg.Clone();
                case 2: return (byte[])run.Clone();
                case 3: return k < 0 ? null : Cat(eq[k], pb[k], new byte[4]);
                case 4: return boot ? BootRecord() : AppRecord();
                case 5: var m = (byte[])mcu.Clone(); Buffer.BlockCopy(psw, 0, m, 4, 8); return m;
                case 6: return k < 0 ? null : Cat(eq[k], fluxPb[k], new byte[4]);
                case 0x13: return MeterLevels();
            }
            return null;
        }

        static byte[] AppRecord()
        {
            var r = new byte[128];
            r[0] = 1; r[1] = InPaths; r[2] = OutPaths; r[3] = crcRight;
            PutU32(r, 4, productId); PutU32(r, 8, version);
            PutU16(r, 24, 0x3F);                                  // all six input sources
            Buffer.BlockCopy(psw, 0, r, 28, 8);
            r[72] = commVersionSetting;
            return r;
        }

        static byte[] BootRecord()
        {
            var r = new byte[24];
            r[0] = 2; r[1] = crcRight;
            PutU32(r, 4, productId); PutU32(r, 8, version);
            return r;
        }

        // Outputs 1..6 of the selected memory: the test level scaled by the output's gain and the main
        // volume (both tenths of a dB of attenuation), silenced by the output's mute or the main mute.
        static byte[] MeterLevels()
        {
            var r = new byte[24];
            int mem = run[3] & 3, o = CfgOut + 68 * mem;
            int enable = cfg[o] | cfg[o + 1] << 8, main = run[4] | run[5] << 8;
            for (int i = 0; i < 6; i++)
            {
                int gain = cfg[o + 4 + 2 * i] | cfg[o + 5 + 2 * i] << 8;
                double level = run[1] != 0 || (enable & 1 << i) == 0 ? 0 : TestLevel * Math.Pow(10, -(gain + main) / 200.0);
                uint q = (uint)Math.Round(level * (1 << 24));
                r[4 * i] = (byte)(q >> 24); r[4 * i + 1] = (byte)(q >> 16); r[4 * i + 2] = (byte)(q >> 8); r[4 * i + 3] = (byte)q;
            }
            return r;
        }

        static void MeterTick()
        {
            lock (Gate)
            {
                // Nobody reading: do not pile frames up without end.
                if (meters && attached && !boot && toPc.Count < 16384) Send(0x13, 0, 0, 0, MeterLevels());
            }
        }

        // ---- the boot loader ----

        static void BootFrame(byte[] c)
        {
            if (c[0] == 0x0F && c.Length >= 8 && c[4] == 4) Send(4, c[1], c[2], c[3], BootRecord());
            else if (c[0] == 0x11 && c.Length >= 16)
            {
                if (c[4] == 1)                                            // begin: u32 bin length, u32 bin + CRC length
                {
                    binLen = (int)GetU32(c, 8);
                    int total = (int)GetU32(c, 12);
                    image = total > 0 && total <= 256 * 1024 + 512 ? new byte[total] : null;
                    imageLen = 0; crcRight = 0;
                }
                else if (c[4] == 2)                                       // data over: write flash, start the application
                {
                    if (crcRight == 1 && binLen >= 0xA008) { productId = GetU32(image, 0xA000); version = GetU32(image, 0xA004); }
                    Restart(false);
                }
            }
            else if (c[0] == 0x12 && image != null)                       // image packet: [0x12] + up to 895 bytes
            {
                int n = Math.Min(c.Length - 1, image.Length - imageLen);
                Buffer.BlockCopy(c, 1, image, imageLen, n);
                imageLen += n;
                if (n > 0 && imageLen == image.Length) crcRight = (byte)(ImageOk() ? 1 : 0);
            }
        }

        // The image is followed by one pair a 4 KiB block: CRC of byte-reversed words, then CRC of plain bytes.
        static bool ImageOk()
        {
            if (binLen < 4 || (binLen & 3) != 0) return false;
            int blocks = (binLen - 1) / 4096 + 1;
            if (image.Length != binLen + 8 * blocks) return false;
            for (int i = 0; i < blocks; i++)
            {
                int len = Math.Min(4096, binLen - 4096 * i);
                if (Crc(image, 4096 * i, len, true) != GetU32(image, binLen + 8 * i)) return false;
                if (Crc(image, 4096 * i, len, false) != GetU32(image, binLen + 8 * i + 4)) return false;
            }
            return true;
        }

        // Leaves the bus (remove event) and comes back as boot loader or application (arrival event).
        static void Restart(bool toBoot)
        {
            meters = false;
            int seq = ++restartSeq;
            new Thread(() =>
            {
                Thread.Sleep(100);
                lock (Gate) { if (seq != restartSeq) return; attached = false; generation++; toPc.Clear(); Monitor.PulseAll(Gate); }
                DeviceNotifier.Raise(EventType.DeviceRemoveComplete);
                Thread.Sleep(300);
                lock (Gate) { if (seq != restartSeq) return; boot = toBoot; attached = true; }
                DeviceNotifier.Raise(EventType.DeviceArrival);
            }) { IsBackground = true, Name = "SimulatedDsp restart" }.Start();
        }

        // ---- framing and CRC (CRC-32/MPEG-2, as CRC_Get.cs) ----

        // Device -> PC: 55 AA | words (BE) | head | payload | CRC32 (LE) over head + payload.
        static void Send(byte code, byte mem, byte src, byte path, byte[] payload)
        {
            int p = payload.Length, w = (p + 4) / 4;
            var f = new byte[12 + p];
            f[0] = 0x55; f[1] = 0xAA; f[2] = (byte)(w >> 8); f[3] = (byte)w;
            f[4] = code; f[5] = mem; f[6] = src; f[7] = path;
            Buffer.BlockCopy(payload, 0, f, 8, p);
            PutU32(f, 8 + p, Crc(f, 4, 4 + p, true));
            foreach (byte b in f) toPc.Enqueue(b);
            Monitor.PulseAll(Gate);
        }

        // Poly 0x04C11DB7, init 0xFFFFFFFF, no reflection, no final xor; reverseWords feeds each 4-byte group last byte first.
        static uint Crc(byte[] b, int off, int len, bool reverseWords)
        {
            uint crc = 0xFFFFFFFF;
            if (reverseWords) len &= ~3;
            for (int i = 0; i < len; i++)
            {
                crc ^= (uint)b[off + (reverseWords ? (i & ~3) + 3 - (i & 3) : i)] << 24;
                for (int j = 0; j < 8; j++) crc = (crc & 0x80000000) != 0 ? crc << 1 ^ 0x04C11DB7 : crc << 1;
            }
            return crc;
        }

        static void Put(byte[] dst, int at, byte[] c, int n) { if (c.Length >= 4 + n) Buffer.BlockCopy(c, 4, dst, at, n); }
        static byte[] Cat(params byte[][] parts)
        {
            var r = new List<byte>();
            foreach (var p in parts) r.AddRange(p);
            return r.ToArray();
        }
        static uint GetU32(byte[] b, int at) => (uint)(b[at] | b[at + 1] << 8 | b[at + 2] << 16 | b[at + 3] << 24);
        static void PutU32(byte[] b, int at, uint v) { PutU16(b, at, (int)(v & 0xFFFF)); PutU16(b, at + 2, (int)(v >> 16)); }
        static void PutU16(byte[] b, int at, int v) { b[at] = (byte)v; b[at + 1] = (byte)(v >> 8); }
    }
}

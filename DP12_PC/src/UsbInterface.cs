/*
 * Talks to one USB device, matched by vendor and product ID through LibUsbDotNet, and decodes
 * framed commands from its data. A background thread polls bulk endpoint 1, appends the bytes to a
 * circular buffer and decodes frames from it. Device-notify events and CheckUsbStatus open or
 * close the device and report the state to the form through Invoke. A frame is 0x55 0xAA, a
 * two-byte length, a four-byte header, then data ending in a checksum. Checked frames are copied
 * under GlobalParam mutexes into public buffers. frm must be set and InitUsbInterface called
 * before use; CloseUsbInterface stops the thread before closing the device.
 */
using System;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using LibUsbDotNet.DeviceNotify;
using System.Threading;
using System.Windows.Forms;
namespace DP12_PC
{
    public class UsbInterface
    {

        /// <summary>
        /// Must be assigned before any device event or CheckUsbStatus, since both call frm.Invoke
        /// to report status on the UI thread.
        /// </summary>
        public static Form1 frm;

	    private const int	myVID = 0x1483;
	    private const int	myPID = 0x1095;

	    //notify event of usb device change
	    public static IDeviceNotifier UsbDeviceNotifier = DeviceNotifier.OpenDeviceNotifier();

	    /// <summary>
	    /// Static and shared by the receive thread, the notifier callback and the send methods;
	    /// null or closed means disconnected.
	    /// </summary>
	    public static UsbDevice mUsbDevice;
	    UsbEndpointReader mEpReader;
	    UsbEndpointWriter mEpWriter;

	    private volatile bool _shouldStopThread = false;

	    Thread tUsbRecvThread = null;

        /// <summary>
        /// Ring buffer indices: head is the next byte to decode and tail is the next free slot;
        /// head == tail means empty.
        /// </summary>
        public const uint USB_RECVBUF_LEN = 200000;
	    public byte[] mUsbRecvBuf = new byte[USB_RECVBUF_LEN];
	    public uint mUsbRecvHead = 0;
	    public uint mUsbRecvTail = 0;

	    /// <summary>
	    /// Bytes still expected after the header, data plus the trailing 4-byte checksum, from the
	    /// frame's length field times 4.
	    /// </summary>
	    uint mRecvNeedLen = 0;
	    uint mRecvGotLen = 0;

	    const uint mCmdDataMax = 4000;
	    byte[] mCmdData = new byte[mCmdDataMax];
	    byte[] mCmdHead = new byte[4];
	    /// <summary>
	    /// Filled by the receive thread under mutexReadDSPNew; bmCmdGot marks that a command is
	    /// waiting to be read.
	    /// </summary>
	    public byte[] mCmdDataToBeRead = new byte[mCmdDataMax];
	    public byte[] mCmdHeadToBeRead = new byte[4];
	    public bool bmCmdGot = false;
	    private const uint mPathVolumeByteCount = 64;
		public byte[] mCmdDataVolume = new byte[mPathVolumeByteCount];
	    public bool bmVolumeGot = false;
	    /// <summary>
	    /// Wait scans for 0x55 0xAA; CmdRecv collects data bytes. CmdFlagAndCode is not assigned
	    /// anywhere in this class.
	    /// </summary>
	    private enum RecvUsbStatus
	    {
		    RecvUsbStatus_Wait,
		    RecvUsbStatus_CmdFlagAndCode,
		    RecvUsbStatus_CmdRecv,
	    };

	    RecvUsbStatus mRecvStatus = RecvUsbStatus.RecvUsbStatus_Wait;

        public void InitUsbInterface()
        {
            _shouldStopThread = false;
            // The thread starts before any device is open and idles in 100 ms sleeps until
            // OpenDevice sets up the reader.
            tUsbRecvThread = new Thread(RecvUsbThread);
            tUsbRecvThread.Start();
            UsbDeviceNotifier.OnDeviceNotify += new EventHandler<DeviceNotifyEventArgs>(OnDeviceNotifyEvent);
        }

        /// <summary>
        /// Raised by the notifier, not on the UI thread, which is why status is sent through
        /// frm.Invoke.
        /// </summary>
        private void OnDeviceNotifyEvent(object sender, DeviceNotifyEventArgs e)
	    {
		    if (e.EventType == EventType.DeviceArrival)
		    {
			    if (e.Device == null)
				    return;
			    if (e.Device.IdProduct == myPID && e.Device.IdVendor == myVID)
			    {
				    if (OpenDevice(myPID, myVID))
					    frm.Invoke(frm.refUsbStatus, new object[] { true });
				    else
					    frm.Invoke(frm.refUsbStatus, new object[] { false });
			    }
			    else//other usb device / not interested
			    {
			    }
		    }
		    else if (e.EventType == EventType.DeviceRemoveComplete)
		    {
			    if (e.Device == null)
				    return;
			    if (e.Device.IdProduct == myPID && e.Device.IdVendor == myVID)//lost our device
                {
                    CloseDevice();
                    frm.Invoke(frm.refUsbStatus, new object[] { false });
			    }
			    else//other usb device / not interested
			    {
			    }
		    }
	    }

	    /// <summary>
	    /// Teardown runs in order: stop and dispose the reader, then the writer, release interface
	    /// 0, close, and call UsbDevice.Exit. Any exception is swallowed, so a half-closed device
	    /// may remain.
	    /// </summary>
	    public void CloseDevice()
	    {
		    try
		    {
			    if (mUsbDevice != null)
			    {
				    if (mUsbDevice.IsOpen)
				    {
					    if (mEpReader != null)
					    {
						    mEpReader.DataReceivedEnabled = false;
						    mEpReader.Abort();
						    mEpReader.Flush();
						    mEpReader.Dispose();
						    mEpReader = null;
					    }

					    if (mEpWriter != null)
					    {
						    mEpWriter.Flush();
						    mEpWriter.Abort();
						    mEpWriter.Dispose();
						    mEpWriter = null;
					    }

					    IUsbDevice wholeUsbDevice = mUsbDevice as IUsbDevice;
					    if (wholeUsbDevice != null)
					    {
						    // Release interface #0.
						    wholeUsbDevice.ReleaseInterface(0);
					    }
				    }
				    mUsbDevice.Close();
				    mUsbDevice = null;

				    UsbDevice.Exit();
			    }
		    }
		    catch
		    {
		    }
		    return;
	    }

        /// <summary>
        /// generate a string separated by blank from the given list
        /// </summary>
        /// <param name="data">array of bytes</param>
        /// <param name="offset">start from this element in the array</param>
        /// <param name="length">from start element, the length to be converted</param>
        /// <returns></returns>
	    static System.Text.StringBuilder GetHexString(byte[] data, int offset, int length)
	    {
		    // Example: {0x0A, 0xFF} gives "0A FF " with a trailing space; the capacity allows
		    // three characters per byte.
		    System.Text.StringBuilder sb = new System.Text.StringBuilder(length * 3);
		    for (int i = offset; i < offset + length; i++)
		    {
			    sb.Append(data[i].ToString("X2") + " ");
		    }
		    return sb;
	    }

        /// <summary>
        /// new data from Endpoint
        /// </summary>
        private delegate void OnDataReceivedDelegate(object sender, EndpointDataEventArgs e);
	    private void OnDataReceived(object sender, EndpointDataEventArgs e)
	    {
		    return;
	    }

	    /// <summary>
	    /// Called with head on a 0x55 byte and at least 8 buffered bytes. Every index wraps past
	    /// USB_RECVBUF_LEN to 0.
	    /// </summary>
	    bool FuncGetNewHead()
	    {
		    if ((mUsbRecvHead >= USB_RECVBUF_LEN - 1 && mUsbRecvBuf[0] == 0xAA) ||
				    (mUsbRecvHead < USB_RECVBUF_LEN - 1 && mUsbRecvBuf[mUsbRecvHead+1] == 0xAA))
		    {
			    uint GotIdx = mUsbRecvHead + 2;
			    if (GotIdx >= USB_RECVBUF_LEN) GotIdx -= USB_RECVBUF_LEN;
			    // The length is big-endian in bytes 2 and 3 and counts 4-byte words; e.g. 0x00
			    // 0x03 gives 12 bytes, 8 data plus the 4-byte checksum.
			    mRecvNeedLen = ((uint)(mUsbRecvBuf[GotIdx])) << 8;
			    GotIdx += 1;
			    if (GotIdx >= USB_RECVBUF_LEN) GotIdx -= USB_RECVBUF_LEN;
			    mRecvNeedLen += mUsbRecvBuf[GotIdx];
			    mRecvNeedLen <<= 2;
			    GotIdx += 1;
			    if (GotIdx >= USB_RECVBUF_LEN) GotIdx -= USB_RECVBUF_LEN;
			    // A candidate is rejected unless header byte 0 is below 20 and the length is
			    // between 5 and 3999. On rejection head is not moved, so the caller steps past the
			    // 0x55.
			    if (mUsbRecvBuf[GotIdx] < 20 && 
					    mRecvNeedLen < mCmdDataMax && mRecvNeedLen > 4)
			    {
				    mCmdHead[0] = mUsbRecvBuf[GotIdx];
				    GotIdx += 1;
				    if (GotIdx >= USB_RECVBUF_LEN) GotIdx -= USB_RECVBUF_LEN;
				    mCmdHead[1] = mUsbRecvBuf[GotIdx];
				    GotIdx += 1;
				    if (GotIdx >= USB_RECVBUF_LEN) GotIdx -= USB_RECVBUF_LEN;
				    mCmdHead[2] = mUsbRecvBuf[GotIdx];
				    GotIdx += 1;
				    if (GotIdx >= USB_RECVBUF_LEN) GotIdx -= USB_RECVBUF_LEN;
				    mCmdHead[3] = mUsbRecvBuf[GotIdx];
				    mRecvStatus = RecvUsbStatus.RecvUsbStatus_CmdRecv;
                    // Skips the 2 sync, 2 length and 4 header bytes so head lands on the first
                    // data byte.
                    mUsbRecvHead += 8;
				    mRecvGotLen = 0;
				    if (mUsbRecvHead >= USB_RECVBUF_LEN) mUsbRecvHead -= USB_RECVBUF_LEN;
                    return true;//got it
			    }
		    }
		    return false;
	    }

	    void FuncDataDecode()
	    {
		    if (mRecvStatus == RecvUsbStatus.RecvUsbStatus_Wait)
		    {
			    // The loop bound caps the work per call at one pass over the buffer.
			    for (Int64 i = 0; i < USB_RECVBUF_LEN; i++)
			    {
				    // This returns while fewer than 8 bytes lie between head and tail,
				    // so a header is parsed only once it is complete.
				    if (((mUsbRecvTail + USB_RECVBUF_LEN - mUsbRecvHead) % USB_RECVBUF_LEN) < 8) return;//==: empty
				    if (mUsbRecvBuf[mUsbRecvHead] == 0x55)
				    {
					    if (FuncGetNewHead()) return;
				    }
				    mUsbRecvHead += 1;
				    if (mUsbRecvHead >= USB_RECVBUF_LEN) mUsbRecvHead = 0;
			    }
			    return;
		    }
		    else if (RecvUsbStatus.RecvUsbStatus_CmdRecv == mRecvStatus)
		    {
			    for (Int64 i = 0; i < USB_RECVBUF_LEN; i++)
			    {
				    if (mUsbRecvHead == mUsbRecvTail) return;//==: empty
    
				    mCmdData[mRecvGotLen++] = mUsbRecvBuf[mUsbRecvHead];
				    if (mRecvGotLen >= mRecvNeedLen)
				    {
					    uint CheckSum;

					    // The state returns to Wait before checking, so a frame with a bad
					    // checksum is dropped without notice.
					    mRecvStatus = RecvUsbStatus.RecvUsbStatus_Wait;

					    uint crcInit = 0xFFFFFFFF;
					    // The header result seeds the second call, so the checksum covers the 4
					    // header bytes and then the data minus its last 4 bytes.
					    crcInit = CRC_Get.CRC32_RevertTableWithInit(4, mCmdHead, 0, crcInit);
					    CheckSum = CRC_Get.CRC32_RevertTableWithInit(((int)mRecvNeedLen - 4), mCmdData, 0, crcInit);

					    uint CmdRecvCheck;
					    // The received checksum is the last 4 data bytes, in BitConverter's
					    // machine byte order.
					    CmdRecvCheck = BitConverter.ToUInt32(mCmdData, (int)mRecvNeedLen - 4);

					    if (CheckSum == CmdRecvCheck)
					    {
						    if (mCmdHead[0] == 0x13)//volume
						    {
							    {//read lock start
								    GlobalParam.mutexReadDSPVolume.WaitOne();

								    bmVolumeGot = true;
								    // Only the first 24 data bytes are kept for a volume frame.
								    for (uint ii = 0; ii < 24; ii++) mCmdDataVolume[ii] = mCmdData[ii];

								    GlobalParam.mutexReadDSPVolume.ReleaseMutex();
							    }//read lock end

						    }
						    else
						    {
							    {//read lock start
								    GlobalParam.mutexReadDSPNew.WaitOne();

								    // Remembers whether an earlier command was still flagged; the
								    // status callback fires only if one was and this header's byte
								    // 0 is 2.
								    bool bCmd = bmCmdGot;

								    bmCmdGot = true;

								    for (uint ii = 0; ii < mRecvGotLen; ii++) mCmdDataToBeRead[ii] = mCmdData[ii];
								    for (uint ii = 0; ii < 4; ii++) mCmdHeadToBeRead[ii] = mCmdHead[ii];
								    if (bCmd)
								    {
									    if (2 != mCmdHeadToBeRead[0]) bCmd = false;
								    }

								    GlobalParam.mutexReadDSPNew.ReleaseMutex();

								    // Invoke waits for the UI thread, so it runs after the mutex
								    // is released rather than while holding it.
								    if (bCmd)
								    {
									    frm.Invoke(frm.refDspRunStatus);
								    }
							    }//read lock end
						    }
					    }
					    return;
				    }
				    else if (mCmdHead[0] == 0x13)//User.cmdVolume
				    {
					    // While receiving a 0x13 frame, a full new header abandons the current
					    // frame; the 0x55 was already copied into mCmdData.
					    if (mUsbRecvBuf[mUsbRecvHead] == 0x55)
					    {
						    if (((mUsbRecvTail + USB_RECVBUF_LEN - mUsbRecvHead) % USB_RECVBUF_LEN) >= 8)
						    {
							    if (FuncGetNewHead()) return;
						    }
					    }
				    }

				    mUsbRecvHead += 1;
				    if (mUsbRecvHead >= USB_RECVBUF_LEN) mUsbRecvHead = 0;
			    }
			    return;
		    }
	    }

	    /// <summary>
	    /// Decoding and buffer writes both run on this thread, so head and tail are changed here
	    /// only. Exceptions are swallowed so the loop survives unplugging.
	    /// </summary>
	    private void RecvUsbThread()
	    {
		    byte[] readBuffer = new byte[64];
		    while (!_shouldStopThread)
		    {
			    try
			    {
				    if (mUsbDevice == null || mEpReader == null || !mUsbDevice.IsOpen)
				    {
					    Thread.Sleep(100);
					    if (_shouldStopThread) return;
					    continue;//connect lost			
				    }
    
				    // Decoding before each read lets buffered frames be handled even when the 20
				    // ms read times out.
				    FuncDataDecode();

				    int bytesRead;

				    if (mEpReader.Read(readBuffer, 20, out bytesRead) == ErrorCode.None)
				    {
					    for (int i = 0; i < bytesRead; i++)
					    {
						    // Copying stops when the next write would reach head, so the rest of
						    // this read is discarded.
						    if ((mUsbRecvTail + 1) == mUsbRecvHead)
						    {
							    break;
						    }
						    else
						    {
							    mUsbRecvBuf[mUsbRecvTail++] = readBuffer[i];
							    if (mUsbRecvTail >= USB_RECVBUF_LEN)
								    mUsbRecvTail = 0;
						    }
					    }
				    }
			    }
			    catch
			    {
			    }
		    }
	    }

	    /// <summary>
	    /// 连接USB设备
	    /// </summary>
        /// <param name="PID"></param>
        /// <param name="VID"></param>
        /// <returns></returns>
        private Boolean OpenDevice(int PID, int VID)
	    {
		    Boolean flag = false;

		    UsbDeviceFinder usbFinder = new UsbDeviceFinder(VID, PID);
		    UsbRegistry usbDevice = UsbDevice.AllDevices.Find(usbFinder);

		    if (usbDevice == null)
		    {
			    return false;
		    }

		    if (usbDevice.Open(out mUsbDevice))
		    {
			    flag = true;
			    IUsbDevice wholeUsbDevice = mUsbDevice as IUsbDevice;
			    if (!ReferenceEquals(wholeUsbDevice, null))
			    {
				    // This is a "whole" USB device. Before it can be used, 
				    // the desired configuration and interface must be selected.

				    // Select config #1
				    wholeUsbDevice.SetConfiguration(1);

				    // Claim interface #0.
				    wholeUsbDevice.ClaimInterface(0);
			    }

		    }

		    if (flag)
		    {
			    byte epNum = 0x01;//ep1
			    // Endpoint 0x81 is IN and 0x01 is OUT. Event-driven reading is off because the
			    // receive thread polls Read.
			    mEpReader = mUsbDevice.OpenEndpointReader((ReadEndpointID)(epNum | 0x80));
			    mEpWriter = mUsbDevice.OpenEndpointWriter((WriteEndpointID)epNum);
			    mEpReader.DataReceivedEnabled = false;
			    mEpReader.Flush();
		    }

		    if (!flag)
		    {
			    // On failure a partly opened device is closed and cleared so callers see it as
			    // disconnected.
			    if (mUsbDevice != null)
			    {
				    if (mUsbDevice.IsOpen) mUsbDevice.Close();
				    mUsbDevice = null;
			    }
		    }
		    return flag;
	    }

        /// <summary>
        /// 关闭USB
        /// </summary>
        public void CloseUsbInterface()
        {
            // The thread sees the flag within one read timeout or 100 ms sleep, and Join waits for
            // it before the device is closed.
            _shouldStopThread = true;
            if (tUsbRecvThread != null)
                tUsbRecvThread.Join();
            CloseDevice();
        }

        /// <summary>
        /// 检查USB设备是否连接
        /// </summary>
        public void CheckUsbStatus()
        {
            // Reopens only when not already open, and in every case reports the resulting state to
            // the form.
            if (mUsbDevice == null || !mUsbDevice.IsOpen)//USB设备断开
            {
                if (OpenDevice(myPID, myVID))
                {
                    frm.Invoke(frm.refUsbStatus, new object[] { true });
                }
                else
                    frm.Invoke(frm.refUsbStatus, new object[] { false });
            }
            else
                frm.Invoke(frm.refUsbStatus, new object[] { true });
        }


        public bool SendDataArranged(byte[] byteToSend, int byteCount)
        {
            if (mUsbDevice == null || !mUsbDevice.IsOpen)//USB设备断开
            {
                return false;
            }

            if (mEpWriter == null)
            {
                return false;
            }

            int written;
            // The write times out after 500 ms; success depends only on the error code, not on the
            // written count.
            if (mEpWriter.Write(byteToSend, 0, byteCount, 500, out written) != ErrorCode.None) return false;
            return true;
        }


        /// <summary>
        /// Checks the same preconditions as SendDataArranged without sending.
        /// </summary>
        public bool CheckUsbOpened()
        {
            if (mUsbDevice == null || !mUsbDevice.IsOpen)//USB设备断开
            {
                return false;
            }

            if (mEpWriter == null)
            {
                return false;
            }

            return true;
        }

    }
}

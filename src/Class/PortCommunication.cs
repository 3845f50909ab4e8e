/*
 * Talks to a device over one serial port that every instance shares. openPort configures and opens
 * the port. Incoming bytes reach receive_buf through the DataReceived handler, or through a
 * polling task under Mono. Each exchange method resets receive_count, writes a request, then
 * checks every few milliseconds until enough bytes have arrived or the token is cancelled, and
 * finally compares or copies them. In single-line mode, as many leading bytes as were sent are
 * skipped before the reply is read. GetCom lists port names from the registry, and the exchange
 * methods need openPort to have run first because sp stays null until then.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace wfintegrationFramework.Class
{
    public class PortCommunication
    {
        /// <summary>
        /// Static, so every instance uses the same port, while comName belongs to each instance and
        /// is applied only when the port is created or is closed.
        /// </summary>
        static SerialPort sp;
        /// <summary>
        /// Counts opens; each Mono polling task captures its own count and stops once a later open
        /// changes this value.
        /// </summary>
        static int opens;
        private string comName;
        /// <summary>
        /// When true, replies are read at an offset equal to the request length; openPort sets it
        /// from model.linesingle, where any nonzero value means true.
        /// </summary>
        bool issingle = true;

        public string ComName { get => comName; set => comName = value; }

        /// <summary>
        /// Bytes from DataReceived collect here from index 0; each request resets receive_count so
        /// offsets count from the first byte after its send.
        /// </summary>
        byte[] receive_buf = new byte[256];
        int receive_count = 0;

        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int n = sp.BytesToRead;
            if (n > 0)
            {
                byte[] buf = new byte[n];
                sp.Read(buf, 0, n);
                
                for(int i = 0; i < n; i++)
                {
                    // Bytes past the 256th are dropped, so receive_count never exceeds the buffer
                    // length and a wait for more bytes than that ends only through cancellation.
                    if (receive_count >= receive_buf.Length)
                        break;
                    receive_buf[receive_count] = buf[i];
                    receive_count++;
                }
            }
        }
        /// <summary>
        /// Returns void, so callers cannot await it; sp.Open runs before the first await, so the
        /// port is open when control returns to the caller, but the 100 ms pause afterwards is not
        /// observed.
        /// </summary>
        public async void openPort(Model model)
        {
            // The port is created on first use; a closed port is retargeted to this instance's
            // comName, and an open port keeps its name and settings untouched.
            if (sp == null)
                sp = new SerialPort(comName);
            else if (!sp.IsOpen)
                sp.PortName = comName;

            if (!sp.IsOpen)
            {
                sp.BaudRate = model.raudrate;
                sp.Parity = Parity.None;
                sp.StopBits = StopBits.One;
                sp.DataBits = 8;
                sp.Handshake = Handshake.None;

                // 注册串口特有事件DataReceived                    
                sp.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                sp.ReadTimeout = 288;
                sp.WriteTimeout = 200;
                issingle = model.linesingle == 0 ? false : true;

                sp.Open();
                // Mono never raises DataReceived, so there the open port is polled instead, by one
                // task for each open.
                int open = ++opens;
                if (Type.GetType("Mono.Runtime") != null)
                    _ = Task.Run(async () => { while (sp.IsOpen && open == opens) { if (sp.BytesToRead > 0) serialPort_DataReceived(sp, null); await Task.Delay(5); } });
                await Task.Delay(100);
            }
        }

        public async Task closePort()
        {
            if (sp == null)
                return;
            // The handler is detached only while the port is open, but the delay and Close run in
            // either case.
            if (sp.IsOpen)
                sp.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
            // Close runs a second after the handler is detached; the task completes once it has.
            await Task.Delay(1000);
            sp.Close();
        }

        public  void sendbyte(byte[] send)
        {
            // Unread bytes in the driver are discarded before writing; receive_buf and
            // receive_count are left to the exchange methods to reset.
            sp.DiscardInBuffer();
            sp.Write(send, 0, send.Count());
        }

        public void sendbyte(byte send)
        {
            sp.DiscardInBuffer();
            byte[] sd = new byte[1] { send };
            sp.Write(sd, 0, 1);
        }

        /// <summary>
        /// 发送并收到一样长度的包
        /// </summary>
        public async Task<bool> sendReceiveByte(byte[] send, byte[] receive, CancellationToken cancellationToken)
        {
            bool istrue = true;
            // Resetting before the send makes offsets count from this request. For example,
            // sending 4 bytes and expecting 3 in single mode waits until receive_count reaches 7,
            // then compares receive_buf[4..6] with receive[0..2].
            receive_count = 0;
            sendbyte(send);
            if (issingle)
            {
                while (receive_count < receive.Count() + send.Count())
                {
                    if (cancellationToken.IsCancellationRequested) return false;
                    await Task.Delay(5);
                }
            }
            else
            {
                while (receive_count < receive.Count())
                {
                    if (cancellationToken.IsCancellationRequested) return false;
                    await Task.Delay(5);
                }
            }


            // A reply that differs from the expected bytes fails the exchange at once.
            while (istrue)
            {
                bool isdiffer = false;          
                if (issingle)
                {
                    for (int i = send.Count(); i < send.Count() + receive.Count(); i++)
                    {
                       
                        if (receive_buf[i] != receive[i - send.Count()])
                        {
                            isdiffer = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < receive.Count(); i++)
                    {
                        if (receive_buf[i] != receive[i])
                        {
                            isdiffer = true;
                        }
                    }
                }

                if (isdiffer) return false;
                // istrue only reaches this line as false, so the loop body makes a single pass.
                istrue = isdiffer;
                if (cancellationToken.IsCancellationRequested) return false;
            }
            // After a match, single mode pauses 20 ms before reporting success.
            if (issingle) await Task.Delay(20);
            return true;
        }

        /// <summary>
        /// Works like the array overload with a one-byte reply: single mode waits for send length
        /// plus 1 bytes and checks the byte at index send length, otherwise it checks index 0.
        /// </summary>
        public async Task<bool> sendReceiveByte(byte[] send, byte receive, CancellationToken cancellationToken)
        {
            bool istrue = true;
            receive_count = 0;
            sendbyte(send);
            if (issingle)
            {
                while (receive_count < send.Count() + 1)
                {
                    if (cancellationToken.IsCancellationRequested) return false;
                    await Task.Delay(5);
                }
            }
            else
            {
                while (receive_count < 1)
                {
                    if (cancellationToken.IsCancellationRequested) return false;
                    await Task.Delay(5);
                }
            }


            while (istrue)
            {
                bool isdiffer = false;
                if (issingle)
                {
                    for (int i = send.Count(); i < 1 + send.Count(); i++)
                    {

                        if (receive_buf[i] != receive)
                        {
                            isdiffer = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 1; i++)
                    {
                        if (receive_buf[i] != receive)
                        {
                            isdiffer = true;
                        }
                    }
                }

                if (isdiffer) return false;
                istrue = isdiffer;
                if (cancellationToken.IsCancellationRequested) return false;
            }
            if (issingle) await Task.Delay(20);
            return true;
        }


        /// <summary>
        /// Returns null on cancellation; otherwise it returns a new array of relength bytes, copied
        /// from receive_buf starting at the send length in single mode or at 0 otherwise, after
        /// checking every 20 ms.
        /// </summary>
        public async Task<byte[]> ReceiveMsg(byte[] send, int relength,CancellationToken cancellationToken)
        {
            receive_count = 0;
            sendbyte(send);
            byte[] redata= new byte[relength];
            if (issingle)
            {
                while (receive_count < send.Count() + relength)
                {
                    if (cancellationToken.IsCancellationRequested) return null;
                    await Task.Delay(20);
                }
            }
            else
            {
                while (receive_count < relength)
                {
                    if (cancellationToken.IsCancellationRequested) return null;
                    await Task.Delay(20);
                }

               
            }

            if (issingle)
            {
                for (int i = 0; i < relength; i++)
                {
                    redata[i] = receive_buf[i + send.Count()];
                }
            }
            else
            {
                for (int i = 0; i < relength; i++)
                {
                    redata[i] = receive_buf[i];
                }
            }
            if(issingle) await Task.Delay(20);
            return redata;
        }

        /// <summary>
        /// Each value stored under the SerialComm key is taken as a port name, and the value names
        /// themselves are not returned.
        /// </summary>
        public static string[] GetCom()
        {
            string[] strings;
            Microsoft.Win32.RegistryKey keyCom = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm");
            if (keyCom != null)
            {
                string[] sSubKeys = keyCom.GetValueNames();
                 strings = new string[sSubKeys.Length];// 定义数组
                
                int index = 0;
                foreach (string sName in sSubKeys)
                {
                    string sValue = (string)keyCom.GetValue(sName);
                    strings[index] = sValue;
                    index++;
                }
                // Mono reads its registry files again only once every open key is closed.
                keyCom.Close();
            }
            else
            {
                // Without the key, the result holds one empty string rather than being an empty
                // array.
                strings = new string[1];
                strings[0] = "";
            }

            return strings;
        }
    }
}

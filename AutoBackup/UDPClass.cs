/*
 * Handles UDP traffic with a single target: a Socket sends datagrams to Address:SendPort, and a
 * UdpClient bound to ReceivePort reads incoming ones. The constructor only stores settings.
 * InitUDPClient must run before SendUDPClient, UDPClient_Receive or UDPClient_Close, because they
 * use the objects it creates. UDPClient_Receive loops, handing each datagram to
 * ABFormMain.ABUDPSocket_Received through Invoke, and stops once it sees the form's ABReceiveStop
 * flag set. Errors are written through the form's WriteLogFile.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace AutoBackup
{
    public class UDPClass
    {
        /// <summary>
        /// Command codes; 0x00 to 0x20 run without gaps, while the last three values are too large
        /// for one byte.
        /// </summary>
        public enum DMS_MSG_CMD
        {
            // Get Build list
            GET_CURR_DIR_LIST = 0x00,
            // Accept build (param numOfbuild, build1, build2, ...)
            ADD_DIR = 0x01,
            // Cancel build (param numOfbuild, build1, build2, ...)
            CANCEL_DIR = 0x02,
            // Re-Build
            BUILD_DB = 0x03,
            // Security mode : open / security
            GET_ACL_MODE = 0x04,
            // Mode change : open / security
            SET_ACL_MODE = 0x05,
            GET_DEVICE_LIST = 0x06,
            GET_ACCEPT_STATUS = 0x07,
            GET_DENY_STATUS = 0x08,
            GET_NEW_REQUEST_STATUS = 0x09,
            ACCP_DEV = 0x0A,
            DENY_DEV = 0x0B,
            REMV_DEV = 0x0C,
            GET_SERVER_NAME = 0x0D,
            SET_SERVER_NAME = 0x0E,
            GET_UPLOAD_DIR = 0x0F,
            SET_UPLOAD_DIR = 0x10,
            GET_UDN = 0x11,
            OBJ_DOWNLOAD = 0x12,
            // Check if a requested is included in SV build list
            CHECK_SHARED_DIR = 0x13,
            GET_LIB_NAME_AND_VER = 0x14,
            BIND_APP_NOTIF_PORT = 0x15,
            UNBIND_APP_NOTIF_PORT = 0x16,
            GET_NUMOF_SHARED_FILES = 0x17,
            GET_BUILD_STATUS = 0x18,
            SET_FORCE_SYNC_STOP = 0x19,
            GET_TOTAL_FILE_NUM = 0x1A, //IDMS_GET_TOTAL_FILE_NUM_MSG
            GET_CUR_FILE_NUM = 0X1B, //IDMS_GET_CUR_FILE_NUM_MSG
            GET_AUTOBACKUP_STATUS = 0x1C,
            GET_SYSTEMOFF = 0x1D,
            SET_SYSTEMOFF = 0x1E,
            CANCEL_AUTOBACKUP = 0x1F,
            GET_TRANSFER_RATE = 0x20,
            GET_EXIT_APP = 0xFFFF,
            CONFIG_ENABLE = 0x10000,
            CONFIG_CHANGED = 0xFFFFF,
        };

        // UDP Send Port
        private int UDPSendPort;

        // UDP Receive Port
        private int UDPReceivePort;

        // Sockets and port define
        private Socket ClientSocket;

        // Define the IP/Port to send
        private IPEndPoint ClientEndPoint;

        // UDP Broadcast Listener
        private UdpClient ClientListener;

        // Listener IP/Port
        private IPEndPoint ClientListenPoint;

        // Main Form
        private ABFormMain ClientMainForm;

        // Client Address
        private String strIPAddress = "";

        public UDPClass(ABFormMain MainForm, String Address, int SendPort, int ReceivePort)
        {
            this.strIPAddress = Address;
            this.UDPSendPort = SendPort;
            this.UDPReceivePort = ReceivePort;
            this.ClientMainForm = MainForm;
        }

        /// <summary>
        /// IPAddress.Parse throws FormatException for a malformed address, and binding the
        /// UdpClient throws SocketException if ReceivePort is already in use. Either failure leaves
        /// the fields assigned after it null.
        /// </summary>
        public void InitUDPClient()
        {
            IPAddress TargetIPAddress = IPAddress.Parse(this.strIPAddress);

            // Initialize Sokcet for send
            this.ClientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Initialize Socket for receiver
            this.ClientListener = new UdpClient(this.UDPReceivePort);
            // Initialize IP/Port for send
            this.ClientEndPoint = new IPEndPoint(TargetIPAddress, this.UDPSendPort);
            // Initialize IP/Port for receive
            this.ClientListenPoint = new IPEndPoint(IPAddress.Any, this.UDPReceivePort);
        }

        /// <summary>
        /// Closing the listener makes a Receive blocked in UDPClient_Receive throw, and the loop
        /// logs that exception. Before InitUDPClient both fields are null, so this throws
        /// NullReferenceException.
        /// </summary>
        public void UDPClient_Close()
        {
            this.ClientListener.Close();
            this.ClientSocket.Close();
        }

        /// <summary>
        /// Send failures are logged and then rethrown, so callers still see the exception.
        /// </summary>
        public void SendUDPClient(byte[] Data)
        {
            try
            {
                this.ClientSocket.SendTo(Data, this.ClientEndPoint);
            }
            catch (Exception ex)
            {
                this.ClientMainForm.WriteLogFile("UDP Send Error : " + ex.ToString());
                throw ex;
            }
        }

        // UDP Callback Receive
        public void UDPClient_Receive()
        {
            byte[] recvbuf = null;

            // ABReceiveStop is checked only between datagrams. A loop blocked in Receive therefore
            // leaves only after the next datagram arrives or an exception occurs, such as the one
            // caused by closing the listener.
            while (true)
            {
                if (ClientMainForm.ABReceiveStop)
                    break;
                try
                {
                    // Receive blocks until a datagram arrives and overwrites ClientListenPoint
                    // with the sender's endpoint.
                    recvbuf = this.ClientListener.Receive(ref this.ClientListenPoint);
                    if (recvbuf != null)
                    {
                        // Invoke runs the handler on the form's UI thread and waits for it, so
                        // datagrams are handled one at a time in arrival order. An exception from
                        // the handler comes back here and is logged.
                        this.ClientMainForm.Invoke(new ABFormMain.ProcessReceiveData(ClientMainForm.ABUDPSocket_Received), recvbuf);
                    }
                    else
                    // Receive buffer is NULL
                    {
                        this.ClientMainForm.WriteLogFile("UDP Receive Error : Receive Buffer is NULL");

                    }
                }
                catch (Exception ex)
                {
                    // The loop carries on after any error, so a failure that keeps recurring is
                    // logged on every pass until ABReceiveStop is set.
                    this.ClientMainForm.WriteLogFile("UDP Receive Error : " + ex.ToString());
                }
            }
        }
    }
}

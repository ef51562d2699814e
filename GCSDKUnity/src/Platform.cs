/*
 * Connects managed code to a native library. Initialize calls the native init once and records
 * whether it attached. If it did, it registers three static forwarders that pass native messages
 * and user connect and disconnect events on to the handlers stored by SetCallbacks.
 * GetInputOnlyPairingCode calls Initialize itself, so it can run before anything else. When the
 * library is not attached, it returns defaults instead of calling native code.
 */
using System.Runtime.InteropServices;
using System;
using System.Text;

namespace GCSDKUnity
{
    public class Platform
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void MessageReceivedCallback([MarshalAs(UnmanagedType.LPStr)] String _message);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UserStatusCallback(int _userId);

        [DllImport("gcsdkcwrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern bool clik_initialize();

        [DllImport("gcsdkcwrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern void clik_subscribe_for_message(MessageReceivedCallback _callback);

        [DllImport("gcsdkcwrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern void clik_subscribe_for_userstatus(UserStatusCallback _connected, UserStatusCallback _disconnected);

        private static MessageReceivedCallback m_MessageReceived;
        private static UserStatusCallback m_UserConnected;
        private static UserStatusCallback m_UserDisconnected;

        /// <summary>
        /// These forwarders are created once, when the type is initialized, so native code keeps
        /// getting the same delegate instances. They read the handler fields on every call, so a
        /// handler set after Initialize is still reached.
        /// </summary>
        private static readonly MessageReceivedCallback m_NativeMessageReceived = OnMessageRecieved;
        private static readonly UserStatusCallback m_NativeUserConnected = OnUserConnected;
        private static readonly UserStatusCallback m_NativeUserDisconnected = OnUserDisconnected;

        /// <summary>
        /// Keeps the game's handlers; call before the first Initialize so they are subscribed.
        /// </summary>
        public static void SetCallbacks(MessageReceivedCallback _message, UserStatusCallback _connected, UserStatusCallback _disconnected)
        {
            m_MessageReceived = _message;
            m_UserConnected = _connected;
            m_UserDisconnected = _disconnected;
        }

        /// <summary>
        /// Set only by Initialize. It stays false if the native init returns false, and then both
        /// the subscriptions and the pairing-code call are skipped.
        /// </summary>
        internal static bool m_ClikAttached = false;
        /// <summary>
        /// Set even when attaching fails, so a failed native init is never tried again.
        /// </summary>
        private static bool m_Initialized = false;

        [DllImport("gcsdkcwrapper.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        static extern int clik_system_get_input_only_pairing_code(out int lifeTimeSeconds, StringBuilder code);

        internal static void Initialize()
        {
            if (!m_Initialized)
            {

                m_ClikAttached = clik_initialize();
                m_Initialized = true;

                if (m_ClikAttached)
                {
                    // Delegates passed to native code are held in static fields so they stay
                    // alive for the lifetime of the process.
                    clik_subscribe_for_message(m_NativeMessageReceived);
                    clik_subscribe_for_userstatus(m_NativeUserConnected, m_NativeUserDisconnected);
                }
            }
        }

        static void OnMessageRecieved(String _message)
        {
            // An event that arrives before a handler is set is dropped rather than throwing.
            if (m_MessageReceived != null)
                m_MessageReceived(_message);
        }

        static void OnUserConnected(int _userId)
        {
            if (m_UserConnected != null)
                m_UserConnected(_userId);
        }

        static void OnUserDisconnected(int _userId)
        {
            if (m_UserDisconnected != null)
                m_UserDisconnected(_userId);
        }

        public static int GetInputOnlyPairingCode(out int lifeTimeSeconds, out String code)
        {
            Initialize();
            if (m_ClikAttached)
            {
                // The native call writes the code into this buffer, which starts with a capacity
                // of 256.
                StringBuilder codeBuilder = new StringBuilder (256);
                int res = clik_system_get_input_only_pairing_code(out lifeTimeSeconds, codeBuilder);
                code = codeBuilder.ToString();
                return res;
            }

            // Fallback for a missing library: result 0, an empty code and a lifetime of zero.
            code = "";
            lifeTimeSeconds = 0;
            return (0);
        }
    }
}

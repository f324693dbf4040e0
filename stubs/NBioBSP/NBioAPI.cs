// Stand-in for the fingerprint reader's SDK: no device is driven. The finger on the reader is
// the file that the environment variable NBIOBSP_FINGER names: first line the image quality
// (0 to 100), the rest the finger's data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace NITGEN.SDK.NBioBSP
{
    public class NBioAPI
    {
        // Códigos de error propios del sustituto
        private const uint DEVICE_NOT_OPENED = 0x0101;
        private const uint NO_FINGER = 0x0102;

        private bool abierto;

        /// <summary>
        /// The device ID is ignored and opening always succeeds, whereas the SDK's OpenDevice
        /// drives a real reader and returns an error code when none can be opened.
        /// </summary>
        public uint OpenDevice(ushort deviceID)
        {
            abierto = true;
            return Error.NONE;
        }

        public uint CloseDevice(ushort deviceID)
        {
            abierto = false;
            return Error.NONE;
        }

        /// <summary>
        /// The timeout is ignored here, whereas the SDK's Capture waits for a finger on the reader
        /// within it.
        /// </summary>
        public uint Capture(out Type.HFIR hFir, int timeout, Type.WINDOW_OPTION winOption)
        {
            hFir = null;
            string fichero = Environment.GetEnvironmentVariable("NBIOBSP_FINGER");
            if (!abierto)
                return DEVICE_NOT_OPENED;
            if (string.IsNullOrEmpty(fichero) || !File.Exists(fichero))
                return NO_FINGER;

            string[] lineas = File.ReadAllText(fichero).Split(new[] { '\n' }, 2);
            if (winOption != null && winOption.CaptureCallBackInfo != null && winOption.CaptureCallBackInfo.CallBackFunction != null)
            {
                Type.WINDOW_CALLBACK_PARAM_0 param = new Type.WINDOW_CALLBACK_PARAM_0();
                param.Quality = uint.Parse(lineas[0].Trim());
                param.ParamEx = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Type.WINDOW_CALLBACK_PARAM_EX)));
                try
                {
                    Marshal.StructureToPtr(new Type.WINDOW_CALLBACK_PARAM_EX(), param.ParamEx, false);
                    winOption.CaptureCallBackInfo.CallBackFunction(ref param, IntPtr.Zero);
                }
                finally
                {
                    Marshal.FreeHGlobal(param.ParamEx);
                }
            }
            hFir = new Type.HFIR { Datos = Encoding.UTF8.GetBytes(lineas.Length > 1 ? lineas[1] : "") };
            return Error.NONE;
        }

        public uint GetTextFIRFromHandle(Type.HFIR hFir, out Type.FIR_TEXTENCODE textFir, bool isWide)
        {
            textFir = new Type.FIR_TEXTENCODE { TextFIR = Convert.ToBase64String(hFir.Datos) };
            return Error.NONE;
        }

        public static class Error
        {
            public const uint NONE = 0;
        }

        public class Type
        {
            public static class DEVICE_ID { public const ushort AUTO = 0x00FF; }
            public static class TIMEOUT { public const int DEFAULT = 0; }
            public static class WINDOW_STYLE { public const uint INVISIBLE = 1; }
            public static class SECURITY_LEVEL { public const uint NORMAL = 5; }

            public class HFIR { internal byte[] Datos; }

            public class FIR_TEXTENCODE { public string TextFIR; }

            public struct WINDOW_CALLBACK_PARAM_0
            {
                public uint Quality;
                public IntPtr ParamEx;
            }

            [StructLayout(LayoutKind.Sequential)]
            public struct WINDOW_CALLBACK_PARAM_EX
            {
                public uint Reservado;
            }

            public delegate uint WINDOW_CALLBACK_0(ref WINDOW_CALLBACK_PARAM_0 cbParam0, IntPtr userParam);

            public class CALLBACK_INFO_0 { public WINDOW_CALLBACK_0 CallBackFunction; }

            public class WINDOW_OPTION
            {
                public uint WindowStyle;
                public uint FingerWnd;
                public CALLBACK_INFO_0 CaptureCallBackInfo;
            }
        }

        public class Export
        {
            public Export(NBioAPI api) { }
        }

        // Búsqueda en memoria: guarda las huellas añadidas con su ID
        public class NSearch
        {
            private readonly Dictionary<uint, string> huellas = new Dictionary<uint, string>();

            public NSearch(NBioAPI api) { }

            public struct FP_INFO { public uint ID; }

            public uint InitEngine() { return Error.NONE; }

            public uint ClearDB()
            {
                huellas.Clear();
                return Error.NONE;
            }

            public uint AddFIR(Type.FIR_TEXTENCODE fir, uint userID, out FP_INFO[] fpInfo)
            {
                huellas[userID] = fir.TextFIR;
                fpInfo = new[] { new FP_INFO { ID = userID } };
                return Error.NONE;
            }

            /// <summary>
            /// Matches only text identical to a stored sample and ignores securityLevel, unlike the
            /// SDK's engine, which compares fingerprint features at that level.
            /// </summary>
            public uint IdentifyData(Type.FIR_TEXTENCODE fir, uint securityLevel, out FP_INFO fpInfo)
            {
                fpInfo = new FP_INFO();
                foreach (KeyValuePair<uint, string> h in huellas)
                {
                    if (h.Value == fir.TextFIR)
                    {
                        fpInfo.ID = h.Key;
                        return Error.NONE;
                    }
                }
                return 777;
            }
        }
    }
}

/*
 * Exposes a native digital and analog I/O library to managed code through P/Invoke. Each public
 * method passes its arguments unchanged to a matching entry point declared in the nested
 * NativeMethods class, and returns whatever that entry point returns. The managed side keeps no
 * state between calls. The only managed logic is turning the library date buffer into a string.
 */
using System;
using System.Text;

namespace pac8172WNet
{
    /// <summary>
    /// Every member is static and there are no fields, so the class is used without creating an
    /// instance.
    /// </summary>
    public class pac8172W
    {
        /// <summary>
        /// Every import names the same DLL and gives an explicit EntryPoint. The C# method names
        /// are free to change, but the EntryPoint strings must match the native exports exactly.
        /// </summary>
        private class NativeMethods
        {
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_GetLibVersion")]
            public static extern short pac_i8172W_GetLibVersion();

            /// <summary>
            /// A byte[] is blittable, so the marshaller pins it and passes a pointer. Whatever the
            /// native side writes into the array is visible to the caller afterwards.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_GetLibDate")]
            public static extern void pac_i8172W_GetLibDate(byte[] libDate);

            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_Init")]
            public static extern short pac_i8172W_Init(int Slot);

            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_WriteDOGroup")]
            public static extern void pac_i8172W_WriteDOGroup(int iSlot, int iPort, int iGroup, ushort iData);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_WriteDOBit")]
            public static extern void pac_i8172W_WriteDOBit(int iSlot, int iPort, int iGroup, int iChannel, int iStatus);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_ReadDIGroup")]
            public static extern ushort pac_i8172W_ReadDIGroup(int iSlot, int iPort, int iGroup);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_ReadDIBit")]
            public static extern ushort pac_i8172W_ReadDIBit(int iSlot, int iPort, int iGroup, int iChannel);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_ReadInputGroupStatus")]
            public static extern short pac_i8172W_ReadInputGroupStatus(int iSlot, int iPort, int iGroup);

            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_DIO_WriteDOGroup")]
            public static extern void pac_i8172W_DIO_WriteDOGroup(int iSlot, int iPort, int iGroup, ushort iData);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_DIO_WriteDOBit")]
            public static extern void pac_i8172W_DIO_WriteDOBit(int iSlot, int iPort, int iGroup, int iChannel, int iStatus);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_DIO_ReadDIGroup")]
            public static extern ushort pac_i8172W_DIO_ReadDIGroup(int iSlot, int iPort, int iGroup);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_DIO_ReadDIBit")]
            public static extern ushort pac_i8172W_DIO_ReadDIBit(int iSlot, int iPort, int iGroup, int iChannel);

            /// <summary>
            /// Both ref shorts are passed as pointers. The native call writes the channel index and
            /// the raw reading into them, and returns a short status.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_ReadAIHex")]
            public static extern short pac_i8172W_ReadAIHex(int iSlot, int iPort, int iGroup, short bitMode, ref short iChannel, ref short aiHex);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_AIHexToFloat")]
            public static extern void pac_i8172W_AIHexToFloat(short hexData, short typeCode, short bitMode, ref float fData);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_ReadAI_Ch")]
            public static extern short pac_i8172W_ReadAI_Ch(int iSlot, int iPort, int iGroup, short bitMode, short typeCode, short iChannel, ref float aiFloat);
            /// <summary>
            /// Both arrays are pinned and passed as pointers with no length. Their sizes are set
            /// entirely by whoever allocates them.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_ReadAI_All")]
            public static extern short pac_i8172W_ReadAI_All(int iSlot, int iPort, int iGroup, short bitMode, short isSingleEnded, short[] typeCode, float[] aiFloat);

            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_WriteAOHex")]
            public static extern short pac_i8172W_WriteAOHex(int iSlot, int iPort, int iGroup, short bitMode, short iChannel, short aoHexData, short ifDelay);
            [System.Runtime.InteropServices.DllImport("pac_i8172W_UWP_x64.dll", EntryPoint = "pac_i8172W_WriteAOFloat")]
            public static extern short pac_i8172W_WriteAOFloat(int iSlot, int iPort, int iGroup, short bitMode, short iChannel, short typeCode, float aoFloat, short ifDelay);
        }

        public static short LibVersion()
        {
            return NativeMethods.pac_i8172W_GetLibVersion();
        }

        /// <summary>
        /// The 32-byte array is zero-filled by the runtime before the native call writes into it.
        /// </summary>
        public static String LibDate()
        {
            byte[] b = new byte[32];
            NativeMethods.pac_i8172W_GetLibDate(b);
            // All 32 bytes are converted, including the unused ones. For example, if the native
            // side writes 11 characters, the result is those 11 characters followed by 21 '\0'
            // characters.
            return AscArr2Str(b);
        }

        /// <summary>
        /// Returns the native status code as is. The wrapper does not interpret it.
        /// </summary>
        public static short Init( int slot)
        {
            return NativeMethods.pac_i8172W_Init(slot);
        }

        public static void WriteDOGroup(int iSlot, int iPort, int iGroup, ushort iData)
        {
            NativeMethods.pac_i8172W_WriteDOGroup(iSlot, iPort, iGroup, iData);
        }
        /// <summary>
        /// The DIO_ variants call separate native entry points from WriteDOBit, WriteDOGroup,
        /// ReadDIGroup and ReadDIBit, even though they take the same parameters.
        /// </summary>
        public static void DIO_WriteDOBit(int iSlot, int iPort, int iGroup, int iChannel, int iStatus)
        {
            NativeMethods.pac_i8172W_DIO_WriteDOBit(iSlot, iPort, iGroup, iChannel, iStatus);
        }
        public static void DIO_WriteDOGroup(int iSlot, int iPort, int iGroup, ushort iData)
        {
            NativeMethods.pac_i8172W_DIO_WriteDOGroup(iSlot, iPort, iGroup, iData);
        }
        public static void WriteDOBit(int iSlot, int iPort, int iGroup, int iChannel, int iStatus)
        {
            NativeMethods.pac_i8172W_WriteDOBit(iSlot, iPort, iGroup, iChannel, iStatus);
        }
        public static ushort ReadDIGroup(int iSlot, int iPort, int iGroup)
        {
            return NativeMethods.pac_i8172W_ReadDIGroup(iSlot, iPort, iGroup);
        }
        public static ushort ReadDIBit(int iSlot, int iPort, int iGroup, int iChannel)
        {
            return NativeMethods.pac_i8172W_ReadDIBit(iSlot, iPort, iGroup, iChannel);
        }
        /// <summary>
        /// Calls the same native function as ReadInputGroupStatus below, so the two methods return
        /// identical results for the same arguments.
        /// </summary>
        public static short ReadDIGroupstatus(int iSlot, int iPort, int iGroup)
        {
            return NativeMethods.pac_i8172W_ReadInputGroupStatus(iSlot, iPort, iGroup);
        }
        public static short ReadInputGroupStatus(int iSlot, int iPort, int iGroup)
        {
            return NativeMethods.pac_i8172W_ReadInputGroupStatus(iSlot, iPort, iGroup);
        }

        public static ushort DIO_ReadDIGroup(int iSlot, int iPort, int iGroup)
        {
            return NativeMethods.pac_i8172W_DIO_ReadDIGroup(iSlot, iPort, iGroup);
        }
        public static ushort DIO_ReadDIBit(int iSlot, int iPort, int iGroup, int iChannel)
        {
            return NativeMethods.pac_i8172W_DIO_ReadDIBit(iSlot, iPort, iGroup, iChannel);
        }

        /// <summary>
        /// Results come back only through chIndex and aiHex. The short return is the native call's
        /// own value.
        /// </summary>
        public static short ReadAIHex(int iSlot, int iPort, int iGroup, short bitMode, ref short chIndex, ref short aiHex)
        {
            return NativeMethods.pac_i8172W_ReadAIHex(iSlot, iPort, iGroup, bitMode, ref chIndex, ref aiHex);
        }
        /// <summary>
        /// The native function returns nothing, so fData is the only output. Its incoming value is
        /// passed in and then overwritten with the result.
        /// </summary>
        public static void AIHexToFloat(short hexData, short typeCode, short bitMode, ref float fData)
        {
            NativeMethods.pac_i8172W_AIHexToFloat(hexData, typeCode, bitMode, ref fData);
        }
        public static short ReadAI_Ch(int iSlot, int iPort, int iGroup, short bitMode, short typeCode, short chIndex, ref float aiFloat)
        {
            return NativeMethods.pac_i8172W_ReadAI_Ch(iSlot, iPort, iGroup, bitMode, typeCode, chIndex, ref  aiFloat);
        }
        /// <summary>
        /// The caller must allocate typeCode and aiFloat. The native call writes results straight
        /// into aiFloat.
        /// </summary>
        public static short ReadAI_All(int iSlot, int iPort, int iGroup, short bitMode, short isSingleEnded, short[] typeCode, float[] aiFloat)
        {
            return NativeMethods.pac_i8172W_ReadAI_All(iSlot, iPort, iGroup, bitMode, isSingleEnded, typeCode, aiFloat);
        }

        /// <summary>
        /// ifDelay and bitMode are forwarded unchecked, and the native status is returned
        /// unchanged.
        /// </summary>
        public static short WriteAOHex(int iSlot, int iPort, int iGroup, short bitMode, short iChannel, short aoHexData, short ifDelay)
        {
            return NativeMethods.pac_i8172W_WriteAOHex(iSlot, iPort, iGroup, bitMode, iChannel, aoHexData, ifDelay);
        }
        public static short WriteAOFloat(int iSlot, int iPort, int iGroup, short bitMode, short iChannel, short typeCode, float aoFloat, short ifDelay)
        {
            return NativeMethods.pac_i8172W_WriteAOFloat(iSlot, iPort, iGroup, bitMode, iChannel, typeCode, aoFloat, ifDelay);
        }

        /// <summary>
        /// Re-encodes the ASCII bytes as UTF-16 and then decodes them, which gives the same string
        /// as decoding them as ASCII directly. For example, bytes 41 42 become 41 00 42 00 and then
        /// "AB". Any byte above 0x7F becomes '?'.
        /// </summary>
        private static String AscArr2Str(byte[] b)
        {
            return Encoding.Unicode.GetString(Encoding.Convert(Encoding.ASCII, Encoding.Unicode, b));
        }
        /// <summary>
        /// Reads the buffer as UTF-16 little-endian, with two bytes per character. So 41 00 42 00
        /// gives "AB", but the ASCII bytes 41 42 give the single character U+4241. A null buffer
        /// throws when buffer.Length is read.
        /// </summary>
        public static String Arr2Str(byte[] buffer)
        {
            UnicodeEncoding converter = new UnicodeEncoding();
            return converter.GetString(buffer, 0, buffer.Length);
        }
    }
}

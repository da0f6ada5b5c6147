/*
 * Managed mirror of the Windows symbolic-link reparse data, laid out sequentially so it can be
 * marshaled to and from native buffers.
 */
using System.Runtime.InteropServices;

namespace GartaTix.FTU.Special.SymbolicLinking
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SymbolicLinkReparseData
    {
        private const int maxUnicodePathLength = 520;
        public uint ReparseTag;
        public ushort ReparseDataLength;
        public ushort Reserved;
        public ushort SubstituteNameOffset;
        public ushort SubstituteNameLength;
        public ushort PrintNameOffset;
        public ushort PrintNameLength;
        public uint Flags;
        /// <summary>
        /// Name offsets and lengths are byte counts into this inline 520-byte buffer, which has
        /// room for 260 UTF-16 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = maxUnicodePathLength)]
        public byte[] PathBuffer;
    }
}

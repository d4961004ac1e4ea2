using System;
using System.Runtime.InteropServices;

namespace SignedSealedAndDelivered
{
    /// <summary>
    /// Class to manage allocation, use and freeing of a global memory block
    /// </summary>
    public class CBlob
    {
        /// <summary>
        /// Unspecific err message
        /// </summary>
        const string ERR_MSG = "This is raw memory territory, so watch out";

        IntPtr m_Address;
        Int32 m_Size;
        bool m_IsDisposed;

        /// <summary>
        /// Constructor to allocate global memory
        /// </summary>
        public CBlob(Int32 cb)
        {
            try
            {
                m_Size = cb;
                m_Address = Marshal.AllocHGlobal(cb);
                if (m_Address == IntPtr.Zero)
                {
                    throw new Exception("Couldn't obtain pointer");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deallocates the memory
        /// </summary>
        void Destruct()
        {
            Dispose();

        }

        /// <summary>
        /// A second call frees nothing, because the address is zeroed after the first. Size also
        /// drops to 0, so every bounds check then rejects any index.
        /// </summary>
        public void Dispose()
        {
            if (m_Address != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(m_Address);
            }

            m_Address = IntPtr.Zero;
            m_Size = 0;
            m_IsDisposed = true;

        }

        public bool IsDisposed
        {
            get { return m_IsDisposed; }
        }

        /// <summary>
        /// Property to obtain memory address
        /// </summary>
        public IntPtr Address
        {
            get { return m_Address; }
        }

        public Int32 Size
        {
            get { return m_Size; }
        }

        public Int32 LowerBound
        {
            get { return 0; }
        }

        public Int32 UpperBound
        {
            get { return m_Size - 1; }
        }

        /// <summary>
        /// Valid indexes run from 0 to Size - 1.
        /// </summary>
        public Byte Bytes(Int32 index)
        {
            if (index < 0 || index > m_Size - 1)
            {
                throw new IndexOutOfRangeException(ERR_MSG);
            }
            return Marshal.ReadByte(m_Address, index);
        }

        /// <summary>
        /// Accepts startByte from 0 to Size - 2. With Size 8, the last accepted start is 6.
        /// </summary>
        public Int16 Int16s(Int32 startByte)
        {
            if (startByte < 0 || startByte > m_Size - 2)
            {
                throw new IndexOutOfRangeException(ERR_MSG);
            }
            return Marshal.ReadInt16(m_Address, startByte);
        }

        /// <summary>
        /// Accepts startByte from 0 to Size - 4. With Size 8, only starts 0 to 4 pass.
        /// </summary>
        public Int32 Int32s(Int32 startByte)
        {
            if (startByte < 0 || startByte > m_Size - 4)
            {
                throw new IndexOutOfRangeException(ERR_MSG);
            }
            return Marshal.ReadInt32(m_Address, startByte);

        }

        /// <summary>
        /// Accepts startByte from 0 to Size - 8. A buffer of 8 bytes accepts only start 0.
        /// </summary>
        public Int64 Int64s(Int32 startByte)
        {
            if (startByte < 0 || startByte > m_Size - 8)
            {
                throw new IndexOutOfRangeException(ERR_MSG);
            }
            return Marshal.ReadInt64(m_Address, startByte);
        }

        /// <summary>
        /// Reads at most cAsciiChars bytes from startByte, and stops at the first zero byte among
        /// them.
        /// </summary>
        public string GetTextAnsi(Int32 startByte, Int32 cAsciiChars)
        {
            if (startByte < 0 || (startByte + cAsciiChars) > m_Size)
            {
                throw new IndexOutOfRangeException(ERR_MSG);
            }

            Int64 adr = m_Address.ToInt64() + startByte;
            Int32 length = 0;
            while (length < cAsciiChars && Marshal.ReadByte((IntPtr)adr, length) != 0) { length++; }
            return Marshal.PtrToStringAnsi((IntPtr)adr, length);

        }

        /// <summary>
        /// Reads exactly cUniChars UTF-16 characters of 2 bytes each. Start 0 with 10 characters
        /// needs Size of at least 20.
        /// </summary>
        public string GetTextUni(Int32 startByte, Int32 cUniChars)
        {
            if (startByte < 0 || (startByte + cUniChars * 2) > m_Size)
            {
                throw new IndexOutOfRangeException(ERR_MSG);
            }

            Int64 adr = m_Address.ToInt64() + startByte;
            return Marshal.PtrToStringUni((IntPtr)adr, cUniChars);
        }

        /// <summary>
        /// Provides object representation as string as Ansi text, custom implementation
        /// </summary>
        /// <returns>This.ToString()</returns>
        public override string ToString()
        {
            // The bounds check always passes here, and the text ends at the first zero byte or at
            // the end of the block.
            return GetTextAnsi(0, m_Size);
        }
    }
    
}

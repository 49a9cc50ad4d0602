// Stand-in for the host's library Lanvarel.alpha400Net: the device's structures that the
// options blocks are made of, a field or two each. SYSTEM_OPTIONS does real work: its byte
// block is read and written by index and mask.
using System;
using System.Runtime.InteropServices;

namespace Lanvarel.alpha400Net
{
    /// <summary>Системные опции ККМ: блок байт, флаги и значения по индексу и маске</summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class SYSTEM_OPTIONS
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 38)]
        protected byte[] value = new byte[38];

        public SYSTEM_OPTIONS() {}

        public byte[] GetValue()
        {
            return (byte[])value.Clone();
        }

        protected bool GetBool(int index, byte mask)
        {
            return (value[index] & mask) != 0;
        }

        protected void SetBool(int index, byte mask, bool on)
        {
            value[index] = (byte)(on ? value[index] | mask : value[index] & ~mask);
        }

        protected int GetInt(int index, byte mask)
        {
            return value[index] & mask;
        }

        protected void SetInt(int index, byte mask, int number)
        {
            value[index] = (byte)((value[index] & ~mask) | (number & mask));
        }
    }

    public enum ACCESS_RIGHT : byte {}

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KEYBOARD
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] keys;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct USER
    {
        public uint password;
        public byte rights;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CTO_USER
    {
        public uint password;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct HEADER_LINES
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] text;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct NALOG
    {
        public ushort rate;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DEPARTMENT
    {
        public uint price;
        public byte nalog;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ADJUSTMENT
    {
        public ushort rate;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct UART
    {
        public uint baud;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PAY
    {
        public byte flags;
    }

    /// <summary>Запись PLU: код товара и цена</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PLU
    {
        public uint code;
        public uint price;
    }
}

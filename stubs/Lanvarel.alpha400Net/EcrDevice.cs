// Stand-in for the cash register itself and for the host's commands to it: the device keeps
// its memory as bytes, in banks of 64 KiB (zeros when new); a read answers from that memory,
// a write keeps the bytes sent, the options write at 7:0x8000 where the options are read.
using System;
using System.Collections.Generic;

namespace Lanvarel.alpha400Net.EcrDevice
{
    /// <summary>ККМ: память по банкам, заводской номер и версия прошивки</summary>
    public class Ecr
    {
        readonly Dictionary<byte, byte[]> banks = new Dictionary<byte, byte[]>();

        public Ecr(string serialNum, string fwVersion)
        {
            SerialNum = serialNum;
            FwVersion = fwVersion;
        }

        public string HardwareId { get { return @"HID\Vid_0c70&Pid_0000&Rev_0100"; } }

        public string SerialNum { get; private set; }

        public string FwVersion { get; private set; }

        /// <summary>Память одного банка</summary>
        public byte[] Memory(byte bank)
        {
            if (!banks.ContainsKey(bank))
            {
                banks[bank] = new byte[0x10000];
            }
            return banks[bank];
        }
    }

    /// <summary>Команда к памяти устройства: банк, адрес и длина</summary>
    public abstract class EcrCommand
    {
        protected readonly byte bank;
        protected readonly ushort address;
        protected readonly ushort length;

        protected EcrCommand(byte bank, ushort address, ushort length)
        {
            this.bank = bank;
            this.address = address;
            this.length = length;
        }

        /// <summary>Выполняет команду на устройстве; возвращает ответ устройства</summary>
        public abstract byte[] Execute(Ecr ecr, byte[] data);
    }

    public class EcrCMD_READ : EcrCommand
    {
        public EcrCMD_READ(byte bank, ushort address, ushort length) : base(bank, address, length) {}

        public override byte[] Execute(Ecr ecr, byte[] data)
        {
            byte[] answer = new byte[length];
            Array.Copy(ecr.Memory(bank), address, answer, 0, length);
            return answer;
        }
    }

    public class EcrCMD_WRITE : EcrCommand
    {
        public EcrCMD_WRITE(byte bank, ushort address, ushort length) : base(bank, address, length) {}

        public override byte[] Execute(Ecr ecr, byte[] data)
        {
            Array.Copy(data, 0, ecr.Memory(bank), address, length);
            return new byte[0];
        }
    }

    /// <summary>Запись блока опций туда, откуда его читает EcrCMD_READ(7, 0x8000, …)</summary>
    public class EcrCMD_OPTIONS_WRITE : EcrCMD_WRITE
    {
        public EcrCMD_OPTIONS_WRITE(ushort length) : base(7, 0x8000, length) {}
    }
}

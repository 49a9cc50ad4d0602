// Stand-in for the host's library Lanvarel.alpha400Net: the base of every service object.
// The host creates a service object, opens it on the device and calls it through the public
// members; Request marshals a structure from and to the device's bytes. EcrExplorer, the
// host's main window, is only a name here: GenericOptionsBinder looks for types in its assembly.
using System;
using System.Runtime.InteropServices;

using Lanvarel.alpha400Net.EcrDevice;

namespace Lanvarel.alpha400Net
{
    public abstract class EcrServiceObject
    {
        Ecr ecr;

        /// <summary>Подключает объект к устройству</summary>
        public void Open(Ecr ecr)
        {
            this.ecr = ecr;
        }

        public string SerialNum { get { return ecr.SerialNum; } }

        public string FwVersion { get { return ecr.FwVersion; } }

        public abstract string DeviceName { get; }

        public abstract void Test();

        public Options ReadOptions()
        {
            return GetOptions();
        }

        public void WriteOptions(Options options)
        {
            SetOptions(options);
        }

        /// <summary>Читает таблицу PLU с устройства</summary>
        public PluCollection ReadPlu()
        {
            PluCollection plu = CreatePluCollection();
            plu.Read();
            return plu;
        }

        protected abstract Options GetOptions();

        protected abstract void SetOptions(Options options);

        protected abstract PluCollection CreatePluCollection();

        /// <summary>Выполняет команду и разбирает ответ устройства в структуру типа type</summary>
        protected object Request(EcrCommand command, Type type, string text)
        {
            byte[] answer = command.Execute(ecr, null);
            GCHandle handle = GCHandle.Alloc(answer, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure(handle.AddrOfPinnedObject(), type);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>Выполняет команду, передав устройству байты структуры data</summary>
        protected void Request(EcrCommand command, object data, string text)
        {
            byte[] bytes = new byte[Marshal.SizeOf(data)];
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
                Marshal.StructureToPtr(data, buffer, false);
                Marshal.Copy(buffer, bytes, 0, bytes.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            command.Execute(ecr, bytes);
        }
    }

    /// <summary>Главное окно программы-хозяина; здесь только метка её сборки</summary>
    public class EcrExplorer
    {
    }
}

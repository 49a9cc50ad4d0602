// Stand-in for the host's library Lanvarel.alpha400Net: the PLU table as the host shows it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Lanvarel.alpha400Net
{
    public abstract class PluCollection
    {
        /// <summary>Страница записей и число записей на ней</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct RecordsPageDescriptor
        {
            public ushort Page;
            public ushort Count;
        }

        /// <summary>Страницы PLU</summary>
        public List<RecordsPageDescriptor> PageList { get; protected set; }

        /// <summary>Записи страниц PLU, по порядку PageList</summary>
        public List<PLU[]> Pages { get; protected set; }

        /// <summary>Страницы Z-отчета</summary>
        public List<RecordsPageDescriptor> ZReportPageList { get; protected set; }

        public abstract void Read();

        public abstract void Write();
    }
}

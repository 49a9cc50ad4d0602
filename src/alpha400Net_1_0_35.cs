/*
 * Serves the cash register whose firmware is 1.0.035; the two attributes on the class are what the
 * example's Open matches against the device before creating it. Options travel as one block of
 * Marshal.SizeOf(OptionsStorage) bytes read from bank 7 at 0x8000. That block is marshalled into
 * OptionsStorage and wrapped in a view whose properties each expose one section to a property grid
 * and raise a change when replaced. Writing sends the view's storage back with the same length,
 * and Save and Restore move the same storage through a file. The PLU table is read by a collection
 * that receives this object's page read and write methods as delegates: page 0 of bank 2 lists the
 * pages, then each PLU page is fetched in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;

using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.Editors;
using Lanvarel.alpha400Net.EcrDevice;

namespace alpha400NetSO
{
    /// <summary>
    /// The example picks this class only when the device's firmware parses to the same Version as
    /// 1.0.035, so 1.0.35 matches too, and when the device's hardware id equals this string
    /// exactly.
    /// </summary>
    [ServiceObject("Alpha-400K Service Object", "1.0.035")]
    [HardwareId(@"HID\Vid_0c70&Pid_0000&Rev_0100")]
    public class alpha400Net_1_0_35 : EcrServiceObject
    {
        /// <summary>
        /// Field order and Pack = 1 fix where each section sits in the device's block, so
        /// reordering or resizing a field shifts every later section; Size = 8192 makes the
        /// marshalled block at least that long.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8192)]
        public struct OptionsStorage
        {
            /// <summary>
            /// Each array must hold at least its SizeConst elements when the block is marshalled
            /// back, since the marshaller rejects an embedded array shorter than the declared
            /// length.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9, ArraySubType = UnmanagedType.U1)]
            public byte[] system_data;
            public KEYBOARD keyboard;
            public SYSTEM_OPTIONS system_options;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public USER[] users;
            public CTO_USER cto_user;
            public HEADER_LINES header_lines;
            public HEADER_LINES trailer_lines;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public NALOG[] nalogs;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public DEPARTMENT[] departments;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public ADJUSTMENT[] adjustments;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public UART[] uarts;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public PAY[] pays;
            // Значения по-умолчанию
            public KEYBOARD keyboard_default;
            /// <summary>
            /// The default copies travel inside the block, so they are read, saved and written back
            /// with it, though no property of the view shows them.
            /// </summary>
            public SYSTEM_OPTIONS system_options_default;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public USER[] users_default;
            public CTO_USER cto_user_default;
        };

        /// <summary>
        /// Options view over one OptionsStorage value; the grid shows its public properties, while
        /// Users, CtoUser, Save, Restore and GetStorage are also reachable through the Options
        /// base.
        /// </summary>
        public class OptionsBase_1_0_35 : Options
        {
            /// <summary>
            /// Held by value, so the view owns its own copy of the block; the arrays inside are
            /// references, though, so editing an element of a returned array changes this storage
            /// directly and raises no notification.
            /// </summary>
            OptionsStorage storage;

            public OptionsBase_1_0_35(OptionsStorage storage)
            {
                this.storage = storage;
            }

            /// <summary>
            /// Возвращает сериализуемое хранилище для данной версии Service Object
            /// </summary>
            /// <returns></returns>
            public override object GetStorage()
            {
                // The struct is boxed here, so the caller gets a copy of the fields; SetOptions
                // sends exactly this object to the device.
                return storage;
            }

            [DisplayName("10. Системные опции")]
            [Description("Редактирование системных опций ККМ.")]
            [PropertyOrder(100)]
            [AccessLevel(Options.AccessLevel.Manufacturer)]
            public SYSTEM_OPTIONS SystemOptions
            {
                get { return storage.system_options; }
                // Each setter replaces one whole section, then raises a change named after the
                // property, which the example uses to redraw its grid.
                set { storage.system_options = value; NotifyPropertyChanged("SystemOptions"); }
            }

            [DisplayName("11. Клавиатура")]
            [PropertyOrder(110)]
            [AccessLevel(Options.AccessLevel.Service)]
            [Description("Программирование функций клавиатуры.")]
            [TypeConverter(typeof(ObjectToEmptyStringConverter))]
            [Editor(typeof(KeyboardEditor), typeof(UITypeEditor))]
            public KEYBOARD Keyboard
            {
                get { return storage.keyboard; }
                set { storage.keyboard = value; NotifyPropertyChanged("Keyboard"); }
            }

            [DisplayName("2. Пользователи")]
            [Description("Редактирование свойств пользователей ККМ.")]
            [PropertyOrder(20)]
            [AccessLevel(AccessLevel.Manufacturer)]
            [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
            [TypeConverter(typeof(ArrayToEmptyStringConverter))]
            public override USER[] Users
            {
                get { return storage.users; }
                set { storage.users = value; NotifyPropertyChanged("Users"); }
            }

            [DisplayName("14. Сотрудник ЦТО")]
            [Description("Редактирование свойств сотрудника ЦТО.")]
            [PropertyOrder(140)]
            [AccessLevel(AccessLevel.Service)]
            public override CTO_USER CtoUser
            {
                get { return storage.cto_user; }
                set { storage.cto_user = value; NotifyPropertyChanged("CtoUser"); }
            }

            [DisplayName("8. Заголовок чека")]
            [Description("Редактирование заголовка.")]
            [PropertyOrder(80)]
            [AccessLevel(AccessLevel.Manufacturer)]
            [Editor(typeof(HeaderLinesEditor), typeof(UITypeEditor))]
            [TypeConverter(typeof(ObjectToEmptyStringConverter))]
            public HEADER_LINES Header
            {
                get { return storage.header_lines; }
                set { storage.header_lines = value; NotifyPropertyChanged("Header"); }
            }

            [DisplayName("8. Трейлер чека")]
            [Description("Редактирование рекламного текста.")]
            [PropertyOrder(81)]
            [AccessLevel(AccessLevel.Manufacturer)]
            [Editor(typeof(HeaderLinesEditor), typeof(UITypeEditor))]
            [TypeConverter(typeof(ObjectToEmptyStringConverter))]
            public HEADER_LINES Trailer
            {
                get { return storage.trailer_lines; }
                set { storage.trailer_lines = value; NotifyPropertyChanged("Trailer"); }
            }

            [DisplayName("4. Налоги")]
            [Description("Редактирование налоговых ставок.")]
            [PropertyOrder(40)]
            [AccessLevel(AccessLevel.Manufacturer)]
            [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
            [TypeConverter(typeof(ArrayToEmptyStringConverter))]
            public NALOG[] Nalogs
            {
                get { return storage.nalogs; }
                set { storage.nalogs = value; NotifyPropertyChanged("Nalogs"); }
            }

            [DisplayName("5. Отделы")]
            [Description("Редактирование свойств отделов.")]
            [PropertyOrder(50)]
            [AccessLevel(AccessLevel.Manufacturer)]
            [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
            [TypeConverter(typeof(ArrayToEmptyStringConverter))]
            public DEPARTMENT[] Departments
            {
                get { return storage.departments; }
                set { storage.departments = value; NotifyPropertyChanged("Departments"); }
            }

            [DisplayName("3. Скидки/Наценки")]
            [Description("Редактирование фиксированных скидок/наценок.")]
            [PropertyOrder(30)]
            [AccessLevel(AccessLevel.Manufacturer)]
            [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
            [TypeConverter(typeof(ArrayToEmptyStringConverter))]
            public ADJUSTMENT[] Adjustments
            {
                get { return storage.adjustments; }
                set { storage.adjustments = value; NotifyPropertyChanged("Adjustments"); }
            }

            [DisplayName("12. COM-порты")]
            [Description("Редактирование настроек COM портов.")]
            [PropertyOrder(120)]
            [AccessLevel(AccessLevel.Service)]
            [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
            [TypeConverter(typeof(ArrayToEmptyStringConverter))]
            public UART[] Uarts
            {
                get { return storage.uarts; }
                set { storage.uarts = value; NotifyPropertyChanged("Uarts"); }
            }

            [DisplayName("9. Виды оплат")]
            [Description("Редактирование типов оплат.")]
            [PropertyOrder(90)]
            [AccessLevel(AccessLevel.Manufacturer)]
            [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
            [TypeConverter(typeof(ArrayToEmptyStringConverter))]
            public PAY[] PayTypes
            {
                get { return storage.pays; }
                set { storage.pays = value; NotifyPropertyChanged("PayTypes"); }
            }

            /// <summary>
            /// Сохраняет опции в файл
            /// </summary>
            /// <param name="file_path">Файл для сохранения</param>
            /// <exception cref="ApplicationException">Ошибка при сохранении</exception>
            public override void Save(string file_path)
            {
                Lanvarel.alpha400Net.XmlUtil.ToSoap(storage, file_path);
            }

            /// <summary>
            /// Загружает опции из файла. Загружается строго на свое хранилище.
            /// </summary>
            /// <param name="file_path">Путь к файлу</param>
            /// <param name="password">Пароль на доступ к файлу. Если пароль не нужен, используйте строку null</param>
            public override void Restore(string file_path, string password)
            {
                object storage_from_file;
                // If reading the file throws for any reason, the user sees the unsupported-version
                // message and the method returns before the storage, base.Restore or any
                // notification is touched.
                try{storage_from_file = XmlUtil.SoapToFromFile(file_path, new GenericOptionsBinder());}catch{MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error); return;}

                // The exact type is required: storage of any other type is refused, even if its
                // fields look alike, and the current storage stays as it was.
                if (storage_from_file.GetType() == typeof(OptionsStorage))
                {
                    storage = (OptionsStorage)storage_from_file;
                }
                else
                {
                    MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // base.Restore and the notification run in both branches, so listeners hear of a
                // change even when the file was refused.
                base.Restore(file_path, password);
                NotifyPropertyChanged("");
            }
        }

        protected override Options GetOptions()
        {
            // The second argument is a Type, so the reading overload of Request is chosen and its
            // result is cast to OptionsStorage; each call wraps a fresh view, so every read yields
            // a new options object.
            OptionsStorage storage = (OptionsStorage)Request(new EcrCMD_READ(7, 0x8000, (ushort)Marshal.SizeOf(typeof(OptionsStorage))), typeof(OptionsStorage), Resources.IDS_READING_OPTIONS);
            return new OptionsBase_1_0_35(storage);
        }

        protected override void SetOptions(Options options)
        {
            // GetStorage returns object, so the sending overload of Request is chosen; the length
            // is this class's block size, so the options passed here are expected to be ones this
            // class produced.
            Request(new EcrCMD_OPTIONS_WRITE((ushort)Marshal.SizeOf(typeof(OptionsStorage))), options.GetStorage(), Resources.IDS_WRITING_OPTIONS);
        }

        #region PLU

        // Память PLU - банк 2, страницы по 0x400 байт, страница N с адреса N * 0x400.
        // Страница 0 - список страниц (PLU_PAGE_LIST): сначала plu_pages страниц PLU, за ними
        // z_pages страниц Z-отчета. Страница PLU (PLU_PAGE) - 128 записей PLU, из них заняты
        // первые Count записей ее описателя.
        const byte PLU_BANK = 2;
        /// <summary>
        /// A page starts at page * 0x400 cast to ushort: page 5 at 0x1400, page 63 at 0xFC00, while
        /// page 64 would wrap to address 0.
        /// </summary>
        const int PLU_PAGE_SIZE = 0x400;
        const int PLU_PAGE_RECORDS = 128;

        /// <summary>
        /// The 63 descriptors after the two counts hold both lists: the first plu_pages name PLU
        /// pages, the next z_pages name Z-report pages.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PLU_PAGE_LIST
        {
            public byte plu_pages;
            public byte z_pages;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 63)]
            public PluCollection.RecordsPageDescriptor[] pages;
        }

        /// <summary>
        /// One PLU page as stored; records past its descriptor's Count are read with the page but
        /// dropped by Read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PLU_PAGE
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = PLU_PAGE_RECORDS)]
            public PLU[] records;
        }

        /// <summary>
        /// Holds no device itself; it reaches the device only through the two delegates the service
        /// object hands it.
        /// </summary>
        public class PluCollection_1_0_35 : PluCollection
        {
            public delegate object ReadPageDelegate(int page, Type type);
            public delegate void WritePageDelegate(int page, object data);

            ReadPageDelegate ReadPage;
            WritePageDelegate WritePage;

            public PluCollection_1_0_35(ReadPageDelegate ReadPage, WritePageDelegate WritePage)
            {
                this.ReadPage = ReadPage;
                this.WritePage = WritePage;
            }

            /// <summary>
            /// Read routes the Z-report list through this virtual method instead of assigning it,
            /// so an override receives every list Read produces.
            /// </summary>
            protected virtual void SetZReportPageList(List<RecordsPageDescriptor> pdList)
            {
                ZReportPageList = pdList;
            }

            public override void Read()
            {
                // Page 0 comes first because its counts and descriptors decide which pages the
                // rest of Read fetches.
                PLU_PAGE_LIST list = (PLU_PAGE_LIST)ReadPage(0, typeof(PLU_PAGE_LIST));
                PageList = list.pages.Take(list.plu_pages).ToList();
                // Take and Skip stop at the array's end, so counts above 63 in total shorten the
                // lists instead of failing; with plu_pages 2 and z_pages 1, descriptors 0 and 1
                // are PLU pages and descriptor 2 the Z-report page.
                SetZReportPageList(list.pages.Skip(list.plu_pages).Take(list.z_pages).ToList());
                // One device read per PLU page, in PageList order, keeping the first Count
                // records; a Count above 128 keeps all 128. Z-report pages are listed but never
                // read.
                Pages = PageList.Select(pd => ((PLU_PAGE)ReadPage(pd.Page, typeof(PLU_PAGE))).records.Take(pd.Count).ToArray()).ToList();
            }

            public override void Write()
            {
                for (int i = 0; i < PageList.Count; i++)
                {
                    // Each page is rebuilt at full size, so slots past Count are sent as default
                    // zero records and overwrite what the device held there.
                    PLU_PAGE page = new PLU_PAGE { records = new PLU[PLU_PAGE_RECORDS] };
                    // Array.Copy throws when Pages[i] has fewer than Count records or Count
                    // exceeds 128; only the PLU pages are sent, page 0's list is not written.
                    Array.Copy(Pages[i], page.records, PageList[i].Count);
                    WritePage(PageList[i].Page, page);
                }
            }
        }

        protected object ReadPage(int page, Type type)
        {
            // Address comes from the page number and length from the marshalled size of the
            // requested type, so page 0 and PLU pages use the same call with different types.
            return Request(new EcrCMD_READ(PLU_BANK, (ushort)(page * PLU_PAGE_SIZE), (ushort)Marshal.SizeOf(type)), type, Resources.IDS_READING_PLU);
        }

        protected void WritePage(int page, object data)
        {
            // The length is the marshalled size of the data object itself, so a whole PLU_PAGE
            // goes out in one request.
            Request(new EcrCMD_WRITE(PLU_BANK, (ushort)(page * PLU_PAGE_SIZE), (ushort)Marshal.SizeOf(data)), data, Resources.IDS_WRITING_PLU);
        }

        protected override PluCollection CreatePluCollection()
        {
            // Binds this object's ReadPage and WritePage, tying the collection to this object's
            // device connection.
            return new PluCollection_1_0_35(new PluCollection_1_0_35.ReadPageDelegate(ReadPage), new PluCollection_1_0_35.WritePageDelegate(WritePage));
        }

        #endregion

        #region DeviceName

        /// <summary>имя устройства</summary>
        public override string DeviceName
        {
            get
            {
                // The example uses this as its window title; it fills the resource pattern with
                // SerialNum and FwVersion.
                return String.Format(Resources.IDS_DEVICE_NAME, SerialNum, FwVersion);
            }
        }

        #endregion

        /// <summary>
        /// Activator.CreateInstance in the example's Open needs this public parameterless
        /// constructor; the device is attached afterwards through Open.
        /// </summary>
        public alpha400Net_1_0_35() {}

        public override void Test()
        {
            // Shows the firmware version this class serves.
            MessageBox.Show("1.0.035");
        }
    }
}

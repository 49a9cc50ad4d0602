/*
 * Defines the 1.0.042 layout of the device option block and the editable wrapper around it.
 * OptionsStorage_1_0_42 is the fixed-size struct that GetOptions reads from the device and
 * SetOptions writes back, and implicit conversions turn 1.0.35 and 1.0.43 storages into it.
 * SYSTEM_OPTIONS_1_0_42 adds settings on top of the inherited option value and fills defaults when
 * built from options of another type. OptionsBase_1_0_42 exposes the storage sections as
 * property-grid entries, saves the struct as SOAP, and on Restore uses GenericOptionsBinder to
 * read files of other versions, asking the user before converting them.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.ComponentModel;
using System.Drawing.Design;

using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.Editors;
using Lanvarel.alpha400Net.EcrDevice;
using Lanvarel.alpha400Net.Printing;
using Lanvarel.Reporting;

namespace alpha400NetSO
{
    [ServiceObject("Alpha-400K Service Object", "1.0.042")]
    [HardwareId(@"HID\Vid_0c70&Pid_0000&Rev_0100")]
    public class alpha400Net_1_0_42 : alpha400Net_1_0_41
    {
        /// <summary>
        /// Size sets the marshaled size to at least 8192 bytes, and GetOptions and SetOptions pass
        /// Marshal.SizeOf of this struct to the device, so the field order below defines the byte
        /// layout of the block that is read and written.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8192)]
        public struct OptionsStorage_1_0_42
        {
            /// <summary>
            /// Each ByValArray SizeConst fixes the element count marshaled inline, for example 10
            /// users, 8 taxes and 100 departments.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9, ArraySubType = UnmanagedType.U1)]
            public byte[] system_data;
            public KEYBOARD keyboard;
            public SYSTEM_OPTIONS_1_0_42 system_options;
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
            /// Unlike system_options, the default copy keeps the base SYSTEM_OPTIONS type, so both
            /// conversions below copy it without rebuilding it.
            /// </summary>
            public SYSTEM_OPTIONS system_options_default;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public USER[] users_default;
            public CTO_USER cto_user_default;

            /// <summary>
            /// Used when a 1.0.35 file is restored or a 1.0.35 storage is passed to
            /// OptionsBase_1_0_42. Arrays are copied by reference, so the new struct shares them
            /// with the source; system_options is the one field rebuilt, through the
            /// SYSTEM_OPTIONS_1_0_42 constructor that supplies defaults for the newer settings.
            /// </summary>
            public static implicit operator OptionsStorage_1_0_42(alpha400Net_1_0_35.OptionsStorage storage)
            {
                return new OptionsStorage_1_0_42
                {
                    adjustments = storage.adjustments,
                    cto_user = storage.cto_user,
                    cto_user_default = storage.cto_user_default,
                    departments = storage.departments,
                    header_lines = storage.header_lines,
                    keyboard = storage.keyboard,
                    keyboard_default = storage.keyboard_default,
                    nalogs = storage.nalogs,
                    pays = storage.pays,
                    system_data = storage.system_data,
                    system_options = new SYSTEM_OPTIONS_1_0_42(storage.system_options),
                    system_options_default = storage.system_options_default,
                    trailer_lines = storage.trailer_lines,
                    uarts = storage.uarts,
                    users = storage.users,
                    users_default = storage.users_default,
                };
            }

            /// <summary>
            /// Narrows a 1.0.43 storage to this layout: only the fields named here are carried
            /// over, and any other fields of the 1.0.43 struct are dropped, which is what the
            /// Restore warning about ignored fields refers to.
            /// </summary>
            public static implicit operator OptionsStorage_1_0_42(alpha400Net_1_0_43.OptionsStorage_1_0_43 storage)
            {
                return new OptionsStorage_1_0_42
                {
                    adjustments = storage.adjustments,
                    cto_user = storage.cto_user,
                    cto_user_default = storage.cto_user_default,
                    departments = storage.departments,
                    header_lines = storage.header_lines,
                    keyboard = storage.keyboard,
                    keyboard_default = storage.keyboard_default,
                    nalogs = storage.nalogs,
                    pays = storage.pays,
                    system_data = storage.system_data,
                    system_options = new SYSTEM_OPTIONS_1_0_42(storage.system_options),
                    system_options_default = storage.system_options_default,
                    trailer_lines = storage.trailer_lines,
                    uarts = storage.uarts,
                    users = storage.users,
                    users_default = storage.users_default,
                };
            }
        };

        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [TypeConverter(typeof(ExpandableObjectToEmptyStringConverter))]
        public class SYSTEM_OPTIONS_1_0_42 : SYSTEM_OPTIONS
        {
            [TypeConverter(typeof(EnumTypeConverter))]
            public enum SCALES_PROTOCOL
            {
                [Description("Не установлен")]
                ScalesVoid = 0,
                [Description("Протокол МЕРА")]
                ScalesMERA = 1,
                [Description("Протокол МАССА-К (№2)")]
                ScalesMASSA_K = 2
            };

            public SYSTEM_OPTIONS_1_0_42(SYSTEM_OPTIONS system_options)
            {
                // The source's underlying value is copied first, so every inherited option carries
                // over before any defaults are applied.
                this.value           = system_options.GetValue();
                // The type test is also true for subclasses of SYSTEM_OPTIONS_1_0_42, so such
                // options keep their copied values instead of receiving the defaults below.
                if (system_options is SYSTEM_OPTIONS_1_0_42) return; // опции 1.0.42 и новее сохраняют свои значения
                // Defaults for the settings this version adds; PaperEndEnabled is not in this list
                // and keeps whatever the copied value holds.
                this.BeepFunctionKeys = true;
                this.BeepNumericKeys  = false;
                this.BeepVolumme      = false;
                this.PrinterContrast  = 3;
                this.ShowZReportGross = true;
                this.GrossFromReg     = true;
                this.ScalesProtocol   = SCALES_PROTOCOL.ScalesVoid;
                this.AuthorizeTimerAccess = (ACCESS_RIGHT)0x1F;
                this.DefaultDocType = false;
            }

            [DisplayName("Гросс в Z-отчете")]
            [Description("Если установлено Включать, то в Z-отчет будет включен гросс.")]
            [BooleanYesNo("Показывать", "Не показывать")]
            [PropertyOrder(114)]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool ShowZReportGross
            {
                // Getter and setter pass the same argument pair to GetBool and SetBool, so a
                // written value reads back unchanged; the properties below follow this pattern,
                // each with its own pair.
                get { return GetBool(20, 0x08); }
                set { SetBool(20, 0x08, value); }
            }
            [DisplayName("Датчик конца бумаги")]
            [Description("Отключает или включает датчик конца бумаги.")]
            [BooleanYesNo("Включен", "Отключен")]
            [PropertyOrder(160)]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool PaperEndEnabled
            {
                // The stored flag is the negation of the property: setting PaperEndEnabled to true
                // stores false, and a stored false reads back as true.
                get { return !GetBool(25, 0x02); }
                set { SetBool(25, 0x02, !value); }
            }

            [Description("Позволяет изменить контрастность принтера.")]
            [DisplayName("Контраст принтера")]
            [PropertyOrder(220)]
            public int PrinterContrast
            {
                // No range check is made here; the assigned number goes straight to SetInt with
                // the same arguments the getter uses.
                get { return GetInt(30, 0x03); }
                set { SetInt(30, 0x03, value); }
            }

            [DisplayName("Подсчет ГРОСС")]
            [Description("Позволяет изменить способ подсчета ГРОСС.")]
            [PropertyOrder(230)]
            [BooleanYesNo("С последней регистрации", "С фискализации")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool GrossFromReg
            {
                get { return GetBool(31, 0x01); }
                set { SetBool(31, 0x01, value); }
            }

            [DisplayName("Звуковой сигнал функций")]
            [Description("Включает звуковой сигнал при нажатии на функциональную клавишу.")]
            [PropertyOrder(240)]
            [BooleanYesNo("Включить", "Выключить")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool BeepFunctionKeys
            {
                // BeepFunctionKeys, BeepNumericKeys and BeepVolumme share the first argument 32
                // and differ only in the second (1, 2 and 4), so each is read and written on its
                // own.
                get { return GetBool(32, 1); }
                set { SetBool(32, 1, value); }
            }

            [DisplayName("Звуковой сигнал клавиш")]
            [Description("Включает звуковой сигнал при нажатии на цифровую клавишу.")]
            [PropertyOrder(242)]
            [BooleanYesNo("Включить", "Выключить")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool BeepNumericKeys
            {
                get { return GetBool(32, 2); }
                set { SetBool(32, 2, value); }
            }

            [DisplayName("Громкость звукового сигнала")]
            [Description("Позволяет изменить громкость звукового сигнала.")]
            [PropertyOrder(243)]
            [BooleanYesNo("Громче", "Тише")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool BeepVolumme
            {
                get { return GetBool(32, 4); }
                set { SetBool(32, 4, value); }
            }

            #region scales
            [DisplayName("Протокол весов")]
            [Description("Позволяет изменить протокол, по которому работают весы.")]
            [PropertyOrder(250)]
            public SCALES_PROTOCOL ScalesProtocol
            {
                // The integer from GetInt is cast without a check, so an integer with no named
                // member passes through as an unnamed SCALES_PROTOCOL value.
                get { return (SCALES_PROTOCOL)GetInt(33, 3); }
                set { SetInt(33, 3, (int)value); }
            }
            #endregion

            #region Времена
            [DisplayName("Права при корректировке времени")]
            [Description("Устанавливает права доступа, необходимые для корректировки времени в режимах REG1, REG2.")]
            [PropertyOrder(260)]
            public ACCESS_RIGHT AuthorizeTimerAccess
            {
                get { return (ACCESS_RIGHT)GetInt(34, 0x3F); }
                // The setter casts the enum to byte before SetInt, so only its low eight bits are
                // passed on.
                set { SetInt(34, 0x3F, (byte)value); }
            }
            #endregion

            #region Тип документа по-умолчанию
            [DisplayName("Тип документа по-умолчанию")]
            [Description("Устанавливает тип документа, который оформляется по-умолчанию.")]
            [PropertyOrder(270)]
            [BooleanYesNo("Предприятию", "Частному лицу")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool DefaultDocType
            {
                get { return GetBool(35, 1); }
                set { SetBool(35, 1, value); }
            }
            #endregion
        }

        public class OptionsBase_1_0_42 : Options
        {
            /// <summary>
            /// The whole option block for this version. Because it is a struct, every property
            /// setter writes into this field itself, and GetStorage boxes a copy of its current
            /// contents.
            /// </summary>
            OptionsStorage_1_0_42 storage;

            public OptionsBase_1_0_42(OptionsStorage_1_0_42 storage)
            {
                this.storage = storage;
            }

            public OptionsBase_1_0_42(alpha400Net_1_0_35.OptionsStorage storage)
            {
                // The assignment goes through the implicit conversion from the 1.0.35 storage,
                // which rebuilds system_options with defaults for the newer settings.
                this.storage = storage;
            }

            /// <summary>
            /// Возвращает сериализуемое хранилище для данной версии Service Object
            /// </summary>
            /// <returns></returns>
            public override object GetStorage()
            {
                // Boxing copies the struct, so later property assignments on this object do not
                // change a value already returned, although arrays inside it are still shared.
                return storage;
            }

            [DisplayName("10. Системные опции")]
            [Description("Редактирование системных опций ККМ.")]
            [PropertyOrder(100)]
            [AccessLevel(Options.AccessLevel.Manufacturer)]
            public SYSTEM_OPTIONS SystemOptions
            {
                get { return storage.system_options; }
                // The cast is a reference downcast: a plain SYSTEM_OPTIONS instance throws
                // InvalidCastException before the storage changes or a notification is raised,
                // while null is stored as is.
                set { storage.system_options = (SYSTEM_OPTIONS_1_0_42)value; NotifyPropertyChanged("SystemOptions"); }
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
                // Getters return the stored array itself, so editing its elements changes the
                // storage without a notification; only assigning a whole array raises one.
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
                // Writes the boxed storage in SOAP form; Restore later reads it back and picks a
                // conversion by the deserialized type.
                Lanvarel.alpha400Net.XmlUtil.ToSoap(storage, file_path);
            }

            /// <summary>
            /// Загружает опции из файла
            /// </summary>
            /// <param name="file_path">Путь к файлу</param>
            /// <param name="password">Пароль на доступ к файлу. Если пароль не нужен, используйте строку null</param>
            /// <exception cref="PasswordException">Ошибка проверки пароля</exception>
            /// <exception cref="ApplicationException">Ошибка при загрузке настроек</exception>
            public override void Restore(string file_path, string password)
            {
                // Раньше загружался строго на свое хранилище. Теперь смотрим на объект и приводим его к своему хранилищу.
                object storage_from_file;
                // Any exception while reading or deserializing ends the method after an error box,
                // leaving storage unchanged and skipping both base.Restore and the notification.
                try{storage_from_file = XmlUtil.SoapToFromFile(file_path, new GenericOptionsBinder());}catch{MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error); return;}

                // Exact type comparisons choose the path: 1.0.42 storage is taken directly, while
                // 1.0.35 and 1.0.43 storages are converted only after the user answers Yes.
                if (storage_from_file.GetType() == typeof(alpha400Net_1_0_35.OptionsStorage))
                {
                    if (MessageBox.Show("Загружаемый файл более ранней версии.\n" +
                                        "Некоторые поля будут выставлены в значения по-умолчанию.\n" +
                                        "Продолжить?", "Предупреждение.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // The cast unboxes the 1.0.35 struct and the assignment applies the
                        // implicit conversion. If the user answers No, the current storage stays,
                        // yet the method still continues to base.Restore and the notification.
                        storage = (alpha400Net_1_0_35.OptionsStorage)storage_from_file;
                    }
                }
                else if (storage_from_file.GetType() == typeof(OptionsStorage_1_0_42))
                {
                    storage = (OptionsStorage_1_0_42)storage_from_file;
                }
                else if (storage_from_file.GetType() == typeof(alpha400Net_1_0_43.OptionsStorage_1_0_43))
                {
                    if (MessageBox.Show("Загружаемый файл более поздней версии.\n" +
                                        "Некоторые поля будут проигнорированы.\n" +
                                        "Продолжить?", "Предупреждение.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // Unboxes the 1.0.43 struct and narrows it through the implicit conversion
                        // defined on OptionsStorage_1_0_42.
                        storage = (alpha400Net_1_0_43.OptionsStorage_1_0_43)storage_from_file;
                    }
                }
                else
                {
                    // An unrecognised type leaves storage as it was, and execution still continues
                    // to base.Restore below.
                    MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Runs after the storage has been replaced or kept on every branch except a failed
                // read, passing the same file path and password on.
                base.Restore(file_path, password);
                // An empty property name is the usual property-changed convention for all
                // properties, so a bound view can refresh every entry after the whole storage
                // changed.
                NotifyPropertyChanged("");
            }
        }

        protected override Options GetOptions()
        {
            // The read length is Marshal.SizeOf of the 1.0.42 struct, so it matches the type the
            // reply is converted to; the result of Request is unboxed to that struct and wrapped
            // in a new options object.
            OptionsStorage_1_0_42 storage = (OptionsStorage_1_0_42)Request(new EcrCMD_READ(7, 0x8000, (ushort)Marshal.SizeOf(typeof(OptionsStorage_1_0_42))), typeof(OptionsStorage_1_0_42), Resources.IDS_READING_OPTIONS);
            return new OptionsBase_1_0_42(storage);
        }

        protected override void SetOptions(Options options)
        {
            // Writes the same marshaled length that GetOptions reads, with the payload taken from
            // GetStorage, which for OptionsBase_1_0_42 is the boxed 1.0.42 struct.
            Request(new EcrCMD_OPTIONS_WRITE((ushort)Marshal.SizeOf(typeof(OptionsStorage_1_0_42))), options.GetStorage(), Resources.IDS_WRITING_OPTIONS);
        }

        public alpha400Net_1_0_42() {}

        public override void Test()
        {
            // Shows this build's version string in place of the 1.0.041 message.
            MessageBox.Show("1.0.042");
        }
    }
}

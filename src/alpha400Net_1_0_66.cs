/*
 * Reads and writes the device's option block as one fixed-layout OptionsStorage_1_0_66 struct and
 * exposes it for editing through OptionsBase_1_0_66. GetOptions sends a read command sized to the
 * struct and wraps the reply, while SetOptions sends the wrapper's storage back with a write
 * command of the same size. Editing goes through the wrapper's properties, which write straight
 * into the held struct. Save and Restore move the struct to and from a SOAP file, and Restore
 * upgrades older storage versions through the struct's implicit conversion operators.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.EcrDevice;
using Lanvarel.alpha400Net.Editors;

namespace alpha400NetSO
{
  /// <summary>
  /// Inherits from the 1.0.64 object and overrides only option reading, option writing and Test, so
  /// that reads and writes use the 1.0.66 storage layout.
  /// </summary>
  [ServiceObject("Alpha-400K Service Object", "1.0.066")]
  [HardwareId("HID\\Vid_0c70&Pid_0000&Rev_0100")]
  public class alpha400Net_1_0_66 : alpha400Net_1_0_64
  {
    protected override Options GetOptions()
    {
      // The read length is the marshalled size of OptionsStorage_1_0_66, which Size = 8192 makes
      // at least 8192 bytes and which still fits the UInt16 cast (maximum 65535); Request returns
      // the reply as that struct type.
      return new OptionsBase_1_0_66((OptionsStorage_1_0_66)Request(new EcrCMD_READ(7, 0x8000, (UInt16)Marshal.SizeOf(typeof(OptionsStorage_1_0_66))), typeof(OptionsStorage_1_0_66), Resources.IDS_READING_OPTIONS));
    }
    /// <summary>
    /// The write length comes from the OptionsStorage_1_0_66 type, not from the object passed, so
    /// GetStorage must return a struct of that layout.
    /// </summary>
    protected override void SetOptions(Options options)
    {
      Request(new EcrCMD_OPTIONS_WRITE((UInt16)Marshal.SizeOf(typeof(OptionsStorage_1_0_66))), options.GetStorage(), Resources.IDS_WRITING_OPTIONS);
    }
    /// <summary>
    /// The 1.0.68 and 1.0.70 objects override this to show their own version string.
    /// </summary>
    public override void Test()
    {
      MessageBox.Show("1.0.66");
    }

    /// <summary>
    /// Adds two storno-authorization flags to the 1.0.60 system options; both pass 37 as the first
    /// argument to GetBool and SetBool and differ only in the second.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [TypeConverter(typeof(ExpandableObjectToEmptyStringConverter))]
    public class SYSTEM_OPTIONS_1_0_66 : SYSTEM_OPTIONS_1_0_60
    {
      /// <summary>
      /// The conversion operators call this: it builds from an older SYSTEM_OPTIONS through the
      /// base constructor and then sets AutorizeRefund to false, so upgraded data comes in with
      /// that flag off.
      /// </summary>
      public SYSTEM_OPTIONS_1_0_66(SYSTEM_OPTIONS system_options) : base(system_options)
      {
        this.AutorizeRefund = false;
      }

      [DisplayName("Авторизация сторно")]
      [Description("Если установлена, то операции сторнирования позиции чека должны быть авторизованы пользователем, имеющим права авторизации.")]
      [BooleanYesNo("Да", "Нет")]
      [TypeConverter(typeof(BooleanTypeConverter))]
      [PropertyOrder(290)]
      public bool AutorizeStorno { get { return GetBool(37, 2); } set { SetBool(37, 2, value); } }

      /// <summary>
      /// Uses 4 where AutorizeStorno uses 2; changing either number changes which stored flag the
      /// property maps to.
      /// </summary>
      [DisplayName("Авторизация полного сторно")]
      [Description("Если установлена, то операции полного сторнирования документа должны быть авторизованы пользователем, имеющим права авторизации.")]
      [BooleanYesNo("Да", "Нет")]
      [TypeConverter(typeof(BooleanTypeConverter))]
      [PropertyOrder(300)]
      public bool AutorizeFullStorno { get { return GetBool(37, 4); } set { SetBool(37, 4, value); } }
    }

    /// <summary>
    /// Wraps one OptionsStorage_1_0_66: each property below reads a field of the held struct and,
    /// on set, assigns it and raises NotifyPropertyChanged with its own name.
    /// </summary>
    public class OptionsBase_1_0_66 : Lanvarel.alpha400Net.Options
    {
      /// <summary>
      /// Must stay a field: OptionsStorage_1_0_66 is a struct, so the setters can assign its
      /// members in place only through a field, not through a property returning a copy.
      /// </summary>
      OptionsStorage_1_0_66 storage;
      public OptionsBase_1_0_66(OptionsStorage_1_0_66 storage)
      {
        this.storage = storage;
      }
      public override object GetStorage()
      {
        return this.storage;
      }

      [DisplayName("10. Системные опции")]
      [Description("Редактирование системных опций ККМ.")]
      [AccessLevel(Options.AccessLevel.SERVICE)]
      [PropertyOrder(100)]
      public SYSTEM_OPTIONS_1_0_66 SystemOptions
      {
        get { return this.storage.system_options; }
        set { this.storage.system_options = value; NotifyPropertyChanged("SystemOptions"); }
      }

      [DisplayName("11. Клавиатура")]
      [Description("Программирование функций клавиатуры.")]
      [TypeConverter(typeof(ObjectToEmptyStringConverter))]
      [Editor(typeof(KeyboardEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.STATION_ENABLED)]
      [PropertyOrder(110)]
      public KEYBOARD Keyboard
      {
        get { return this.storage.keyboard; }
        set { this.storage.keyboard = value; NotifyPropertyChanged("Keyboard"); }
      }

      /// <summary>
      /// Overrides the base Users and CtoUser so that they read from this layout's storage.
      /// </summary>
      [DisplayName("2. Пользователи")]
      [Description("Редактирование свойств пользователей ККМ.")]
      [TypeConverter(typeof(ArrayToEmptyStringConverter))]
      [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.SERVICE)]
      [PropertyOrder(20)]
      public override USER[] Users
      {
        get { return this.storage.users; }
        set { this.storage.users = value; NotifyPropertyChanged("Users"); }
      }

      [DisplayName("14. Сотрудник ЦТО")]
      [Description("Редактирование свойств сотрудника ЦТО.")]
      [AccessLevel(Options.AccessLevel.STATION_ENABLED)]
      [PropertyOrder(140)]
      public override CTO_USER CtoUser
      {
        get { return this.storage.cto_user; }
        set { this.storage.cto_user = value; NotifyPropertyChanged("CtoUser"); }
      }

      [DisplayName("8. Заголовок чека")]
      [Description("Редактирование заголовка.")]
      [TypeConverter(typeof(ObjectToEmptyStringConverter))]
      [Editor(typeof(HeaderLinesEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.SERVICE)]
      [PropertyOrder(80)]
      public HEADER_LINES Header
      {
        get { return this.storage.header_lines; }
        set { this.storage.header_lines = value; NotifyPropertyChanged("Header"); }
      }

      /// <summary>
      /// Shares the caption prefix 8 with Header; PropertyOrder 81, not the caption, places it
      /// after Header at 80.
      /// </summary>
      [DisplayName("8. Трейлер чека")]
      [Description("Редактирование рекламного текста.")]
      [TypeConverter(typeof(ObjectToEmptyStringConverter))]
      [Editor(typeof(HeaderLinesEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.SERVICE)]
      [PropertyOrder(81)]
      public HEADER_LINES Trailer
      {
        get { return this.storage.trailer_lines; }
        set { this.storage.trailer_lines = value; NotifyPropertyChanged("Trailer"); }
      }

      [DisplayName("4. Налоги")]
      [Description("Редактирование налоговых ставок.")]
      [TypeConverter(typeof(ArrayToEmptyStringConverter))]
      [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.SERVICE)]
      [PropertyOrder(40)]
      public NALOG[] Nalogs
      {
        get { return this.storage.nalogs; }
        set { this.storage.nalogs = value; NotifyPropertyChanged("Nalogs"); }
      }

      [DisplayName("5. Отделы")]
      [Description("Редактирование свойств отделов.")]
      [TypeConverter(typeof(ArrayToEmptyStringConverter))]
      [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.SERVICE)]
      [PropertyOrder(50)]
      public DEPARTMENT[] Departments
      {
        get { return this.storage.departments; }
        set { this.storage.departments = value; NotifyPropertyChanged("Departments"); }
      }

      [DisplayName("3. Скидки/Наценки")]
      [Description("Редактирование фиксированных скидок/наценок.")]
      [TypeConverter(typeof(ArrayToEmptyStringConverter))]
      [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.SERVICE)]
      [PropertyOrder(30)]
      public ADJUSTMENT[] Adjustments
      {
        get { return this.storage.adjustments; }
        set { this.storage.adjustments = value; NotifyPropertyChanged("Adjustments"); }
      }

      [DisplayName("12. COM-порты")]
      [Description("Редактирование настроек COM портов.")]
      [TypeConverter(typeof(ArrayToEmptyStringConverter))]
      [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.STATION_ENABLED)]
      [PropertyOrder(120)]
      public UART[] Uarts
      {
        get { return this.storage.uarts; }
        set { this.storage.uarts = value; NotifyPropertyChanged("Uarts"); }
      }

      [DisplayName("9. Виды оплат")]
      [Description("Редактирование типов оплат.")]
      [TypeConverter(typeof(ArrayToEmptyStringConverter))]
      [Editor(typeof(ArrayEditor), typeof(UITypeEditor))]
      [AccessLevel(Options.AccessLevel.SERVICE)]
      [PropertyOrder(90)]
      public PAY[] PayTypes
      {
        get { return this.storage.pays; }
        set { this.storage.pays = value; NotifyPropertyChanged("PayTypes"); }
      }

      /// <summary>
      /// Writes the raw struct, not the wrapper, so a saved file restores as OptionsStorage_1_0_66.
      /// </summary>
      public override void Save(string file_path)
      {
        Lanvarel.alpha400Net.XmlUtil.ToSoap(this.storage, file_path);
      }
      /// <summary>
      /// Replaces storage according to the exact stored type: same-version data is taken directly,
      /// and known older versions are converted after the user confirms. An unknown type only shows
      /// an error and leaves storage unchanged.
      /// </summary>
      public override void Restore(string file_path, string password)
      {
        object obj;
        try
        {
          // Any exception while loading is reported as an unsupported version and returns before
          // base.Restore.
          obj = Lanvarel.alpha400Net.XmlUtil.SoapToFromFile(file_path, new GenericOptionsBinder());          
        }
        catch
        {
          MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
          return;
        }
        // Exact type comparisons send each stored version to its own branch; the cast unboxes the
        // data, and the implicit operator converts it on assignment.
        if (obj.GetType() == typeof(alpha400Net_1_0_35.OptionsStorage))
        {
          if (MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            this.storage = (alpha400Net_1_0_35.OptionsStorage)obj;
        }
        else if (obj.GetType() == typeof(alpha400Net_1_0_42.OptionsStorage_1_0_42))
        {
          // 1.0.42 data has no operator here: it is unboxed, cast to OptionsStorage_1_0_43 by that
          // type's conversion, and then taken through the 1.0.43 operator below.
          if (MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            this.storage = (alpha400Net_1_0_43.OptionsStorage_1_0_43)(alpha400Net_1_0_42.OptionsStorage_1_0_42)obj;
        }
        else if (obj.GetType() == typeof(alpha400Net_1_0_43.OptionsStorage_1_0_43))
        {
          if (MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            this.storage = (alpha400Net_1_0_43.OptionsStorage_1_0_43)obj;
        }
        else if (obj.GetType() == typeof(alpha400Net_1_0_60.OptionsStorage_1_0_60))
        {
          if (MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            this.storage = (alpha400Net_1_0_60.OptionsStorage_1_0_60)obj;
        }
        else if (obj.GetType() == typeof(OptionsStorage_1_0_66))
        {
          this.storage = (OptionsStorage_1_0_66)obj;
        }
        else
        {
          // Storage stays as it was, yet execution still falls through to base.Restore.
          MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
        // Runs after every branch except a failed load, even when the user answered No.
        base.Restore(file_path, password);
        base.NotifyPropertyChanged("");
      }
    }

 
    /// <summary>
    /// Byte image of the device option block: sequential layout with Pack = 1 places fields back to
    /// back in declaration order, and Size = 8192 sets the marshalled size. Reordering, adding or
    /// resizing a field changes what GetOptions reads and SetOptions writes.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size=8192)]
    public struct OptionsStorage_1_0_66
    {
      /// <summary>
      /// SizeConst fixes each array's element count in the image: 9 bytes here, then 10 users, 8
      /// taxes, 100 departments, 8 adjustments, 2 ports and 6 payment types.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9, ArraySubType = UnmanagedType.U1)] public byte[] system_data;
      public KEYBOARD keyboard;
      public SYSTEM_OPTIONS_1_0_66 system_options;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public Lanvarel.alpha400Net.USER[] users;
      public Lanvarel.alpha400Net.CTO_USER cto_user;
      public Lanvarel.alpha400Net.HEADER_LINES header_lines;
      public Lanvarel.alpha400Net.HEADER_LINES trailer_lines;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public Lanvarel.alpha400Net.NALOG[] nalogs;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)] public Lanvarel.alpha400Net.DEPARTMENT[] departments;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public Lanvarel.alpha400Net.ADJUSTMENT[] adjustments;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] public Lanvarel.alpha400Net.UART[] uarts;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public Lanvarel.alpha400Net.PAY[] pays;

      /// <summary>
      /// system_options_default keeps the plain SYSTEM_OPTIONS type, while system_options uses the
      /// 1.0.66 class.
      /// </summary>
      public KEYBOARD keyboard_default;
      public SYSTEM_OPTIONS system_options_default;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public Lanvarel.alpha400Net.USER[] users_default;
      public Lanvarel.alpha400Net.CTO_USER cto_user_default;


      /// <summary>
      /// Copies every field unchanged except system_options, which is rebuilt as
      /// SYSTEM_OPTIONS_1_0_66; Restore relies on this when it assigns the unboxed 1.0.35 struct to
      /// storage.
      /// </summary>
      public static implicit operator OptionsStorage_1_0_66(alpha400Net_1_0_35.OptionsStorage storage)
      {
        return new OptionsStorage_1_0_66()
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
          system_options = new SYSTEM_OPTIONS_1_0_66(storage.system_options),
          system_options_default = storage.system_options_default,
          trailer_lines = storage.trailer_lines,
          uarts = storage.uarts,
          users = storage.users,
          users_default = storage.users_default
        };
      }

      /// <summary>
      /// Same field-by-field copy for 1.0.43 storage; Restore also reaches it for 1.0.42 files
      /// after their cast to 1.0.43.
      /// </summary>
      public static implicit operator OptionsStorage_1_0_66(alpha400Net_1_0_43.OptionsStorage_1_0_43 storage)
      {
        return new OptionsStorage_1_0_66()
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
          system_options = new SYSTEM_OPTIONS_1_0_66(storage.system_options),
          system_options_default = storage.system_options_default,
          trailer_lines = storage.trailer_lines,
          uarts = storage.uarts,
          users = storage.users,
          users_default = storage.users_default
        };
      }

      /// <summary>
      /// Same copy for 1.0.60 storage; its system_options also pass through the
      /// SYSTEM_OPTIONS_1_0_66 constructor, so AutorizeRefund comes out false.
      /// </summary>
      public static implicit operator OptionsStorage_1_0_66(alpha400Net_1_0_60.OptionsStorage_1_0_60 storage)
      {
        return new OptionsStorage_1_0_66()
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
          system_options = new SYSTEM_OPTIONS_1_0_66(storage.system_options),
          system_options_default = storage.system_options_default,
          trailer_lines = storage.trailer_lines,
          uarts = storage.uarts,
          users = storage.users,
          users_default = storage.users_default
        };
      }
    }
  }
}

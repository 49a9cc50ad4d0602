/*
 * Declares the 1.0.60 service object for the device: options are read from the device as one
 * fixed-size binary block, shown in a property grid for editing, and written back in the same
 * layout. GetOptions sizes its read request from the marshalled size of OptionsStorage_1_0_60 and
 * wraps the reply in OptionsBase_1_0_60. Property setters change that block and raise change
 * notifications, and SetOptions sends the block that GetStorage returns. Save and Restore move the
 * block to and from SOAP files. Restore upgrades 1.0.35, 1.0.42 and 1.0.43 blocks through the
 * implicit conversions once the user agrees, and those conversions set the new
 * refund-authorization flag to false.
 */
using System;
using Lanvarel.alpha400Net;

namespace alpha400NetSO
{
  using HardwareIdAttribute       = Lanvarel.alpha400Net.HardwareIdAttribute;
  using ServiceObjectAttribute    = Lanvarel.alpha400Net.ServiceObjectAttribute;

  /// <summary>
  /// Declares the service-object name, version and hardware ID string; the 1.0.61, 1.0.62 and
  /// 1.0.64 subclasses repeat the same hardware ID with their own versions.
  /// </summary>
  [Lanvarel.alpha400Net.ServiceObject("Alpha-400K Service Object", "1.0.060")]
  [Lanvarel.alpha400Net.HardwareId("HID\\Vid_0c70&Pid_0000&Rev_0100")]
  public class alpha400Net_1_0_60 : alpha400Net_1_0_58
  {
    /// <summary>
    /// Reads the whole options block in one request and unboxes the reply as OptionsStorage_1_0_60,
    /// so Request has to return exactly that struct type; the other two command arguments are
    /// passed as they stand.
    /// </summary>
    protected override Options GetOptions()
    {
      // The length is Marshal.SizeOf of the struct, at least 8192 bytes because of its Size
      // setting, cast to ushort, so the marshalled size must stay below 65536; the struct layout
      // therefore decides both the request length and how the reply is unpacked.
      return new OptionsBase_1_0_60(
        (OptionsStorage_1_0_60)Request(new Lanvarel.alpha400Net.EcrDevice.EcrCMD_READ(7, 32768, (ushort)System.Runtime.InteropServices.Marshal.SizeOf(typeof(OptionsStorage_1_0_60))), typeof(OptionsStorage_1_0_60), Resources.IDS_READING_OPTIONS)
      );
    }

    protected override void SetOptions(Options options)
    {
      // Whatever Options object is passed, its GetStorage result is sent with the length of
      // OptionsStorage_1_0_60, so the object must hold a block of that layout, as
      // OptionsBase_1_0_60 does.
      Request(new Lanvarel.alpha400Net.EcrDevice.EcrCMD_OPTIONS_WRITE((ushort)System.Runtime.InteropServices.Marshal.SizeOf(typeof(OptionsStorage_1_0_60))), options.GetStorage(), Resources.IDS_WRITING_OPTIONS);
    }

    public override void Test()
    {
      // Shows this class's version; each subclass overrides it with its own number, so the message
      // tells which class in the chain is running.
      System.Windows.Forms.MessageBox.Show("1.0.60");
    }

    /// <summary>
    /// Adds a refund-authorization flag to the 1.0.43 system options without declaring any field of
    /// its own; the flag is stored through the inherited GetBool and SetBool.
    /// </summary>
    [Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ExpandableObjectToEmptyStringConverter))]
    public class SYSTEM_OPTIONS_1_0_60 : alpha400Net_1_0_43.SYSTEM_OPTIONS_1_0_43
    {
      /// <summary>
      /// Builds from older system options through the base constructor and then clears the new
      /// flag, so every block upgraded from an older version starts with refund authorization off.
      /// </summary>
      public SYSTEM_OPTIONS_1_0_60(SYSTEM_OPTIONS system_options) : base(system_options)
      {
        this.AutorizeRefund = false;
      }

      /// <summary>
      /// Shown at grid order 280 with yes/no labels; the getter and setter pass the same arguments
      /// 37 and 1, which must stay identical or reads and writes would reach different data.
      /// </summary>
      [Lanvarel.alpha400Net.Editors.PropertyOrderAttribute(280), Lanvarel.alpha400Net.Editors.BooleanYesNo("Да", "Нет"), System.ComponentModel.Description("Если установлена, то документы возврата должны быть авторизованы пользователем, имеющим права авторизации."), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.BooleanTypeConverter)), System.ComponentModel.DisplayName("Авторизация документов возврата")]
      public bool AutorizeRefund
      {
        get
        {
          return GetBool(37, 1);
        }
        set
        {
          SetBool(37, 1, value);
        }
      }
    }

    /// <summary>
    /// Editable view over one OptionsStorage_1_0_60 block: each property exposes one section of the
    /// block and raises a change notification when set, while the attributes give the grid order,
    /// display name, editor and the access level needed to edit it.
    /// </summary>
    public class OptionsBase_1_0_60 : Options
    {
      /// <summary>
      /// A struct-typed field, so the setters below change this copy in place; the value passed in
      /// and each value boxed by GetStorage are separate copies, though arrays and the
      /// SYSTEM_OPTIONS_1_0_60 object are shared by reference.
      /// </summary>
      OptionsStorage_1_0_60 storage;

      public OptionsBase_1_0_60(OptionsStorage_1_0_60 storage)
      {
        this.storage = storage;
      }

      /// <summary>
      /// Returns the block boxed as Object for SetOptions and Save; the box is a snapshot of the
      /// struct's fields at the time of the call.
      /// </summary>
      public override Object GetStorage()
      {
        return storage;
      }

      /// <summary>
      /// Needs supervisor level; the number in each display name and PropertyOrder, here 100, place
      /// the section in the grid.
      /// </summary>
      [AccessLevel(AccessLevel.SUPERVISOR), System.ComponentModel.DisplayName("10. Системные опции"), System.ComponentModel.Description("Редактирование системных опций ККМ."), Lanvarel.alpha400Net.Editors.PropertyOrder(100)]
      public SYSTEM_OPTIONS_1_0_60 SystemOptions
      {
        get
        {
          return storage.system_options;
        }
        set
        {
          // Assignment reaches the held block because storage is a field rather than a property
          // returning a copy.
          storage.system_options = value;
          NotifyPropertyChanged("SystemOptions");
        }
      }

      /// <summary>
      /// Keyboard programming needs technical-support level and opens in the keyboard editor; the
      /// converter shows blank text in the grid.
      /// </summary>
      [AccessLevel(AccessLevel.TECH_SUPPORT), System.ComponentModel.DisplayName("11. Клавиатура"), System.ComponentModel.Description("Программирование функций клавиатуры."), Lanvarel.alpha400Net.Editors.PropertyOrder(110), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ObjectToEmptyStringConverter)), System.ComponentModel.Editor(typeof(Lanvarel.alpha400Net.Editors.KeyboardEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public KEYBOARD Keyboard
      {
        get
        {
          return storage.keyboard;
        }
        set
        {
          storage.keyboard = value;
          NotifyPropertyChanged("Keyboard");
        }
      }

      /// <summary>
      /// Overrides the base Users, so base-class code that reads or writes users works on this
      /// block; the array must keep its 10 entries to match the layout.
      /// </summary>
      [AccessLevel(AccessLevel.SUPERVISOR), System.ComponentModel.DisplayName("2. Пользователи"), System.ComponentModel.Description("Редактирование свойств пользователей ККМ."), Lanvarel.alpha400Net.Editors.PropertyOrder(20), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter)), System.ComponentModel.Editor(typeof(Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public override USER[] Users
      {
        get
        {
          return storage.users;
        }
        set
        {
          storage.users = value;
          NotifyPropertyChanged("Users");
        }
      }

      /// <summary>
      /// Also an override, at technical-support level, pointing the base class at the CTO user
      /// record in this block.
      /// </summary>
      [AccessLevel(AccessLevel.TECH_SUPPORT), System.ComponentModel.DisplayName("14. Сотрудник ЦТО"), System.ComponentModel.Description("Редактирование свойств сотрудника ЦТО."), Lanvarel.alpha400Net.Editors.PropertyOrder(140)]
      public override CTO_USER CtoUser
      {
        get
        {
          return storage.cto_user;
        }
        set
        {
          storage.cto_user = value;
          NotifyPropertyChanged("CtoUser");
        }
      }

      /// <summary>
      /// Header and Trailer share the HEADER_LINES type and editor, and orders 80 and 81 keep both
      /// under section 8.
      /// </summary>
      [AccessLevel(AccessLevel.SUPERVISOR), System.ComponentModel.DisplayName("8. Заголовок чека"), System.ComponentModel.Description("Редактирование заголовка."), Lanvarel.alpha400Net.Editors.PropertyOrder(80), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ObjectToEmptyStringConverter)), System.ComponentModel.Editor(typeof(HeaderLinesEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public HEADER_LINES Header
      {
        get
        {
          return storage.header_lines;
        }
        set
        {
          storage.header_lines = value;
          NotifyPropertyChanged("Header");
        }
      }

      [AccessLevel(AccessLevel.SUPERVISOR), System.ComponentModel.DisplayName("8. Трейлер чека"), System.ComponentModel.Description("Редактирование рекламного текста."), Lanvarel.alpha400Net.Editors.PropertyOrder(81), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ObjectToEmptyStringConverter)), System.ComponentModel.Editor(typeof(HeaderLinesEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public HEADER_LINES Trailer
      {
        get
        {
          return storage.trailer_lines;
        }
        set
        {
          storage.trailer_lines = value;
          NotifyPropertyChanged("Trailer");
        }
      }

      /// <summary>
      /// The array must keep 8 entries to match SizeConst on nalogs.
      /// </summary>
      [AccessLevel(AccessLevel.SUPERVISOR), System.ComponentModel.DisplayName("4. Налоги"), System.ComponentModel.Description("Редактирование налоговых ставок."), Lanvarel.alpha400Net.Editors.PropertyOrder(40), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter)), System.ComponentModel.Editor(typeof(Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public NALOG[] Nalogs
      {
        get
        {
          return storage.nalogs;
        }
        set
        {
          storage.nalogs = value;
          NotifyPropertyChanged("Nalogs");
        }
      }

      /// <summary>
      /// 100 entries, matching SizeConst on departments.
      /// </summary>
      [AccessLevel(AccessLevel.SUPERVISOR), System.ComponentModel.DisplayName("5. Отделы"), System.ComponentModel.Description("Редактирование свойств отделов."), Lanvarel.alpha400Net.Editors.PropertyOrder(50), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter)), System.ComponentModel.Editor(typeof(Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public DEPARTMENT[] Departments
      {
        get
        {
          return storage.departments;
        }
        set
        {
          storage.departments = value;
          NotifyPropertyChanged("Departments");
        }
      }

      /// <summary>
      /// 8 entries, matching SizeConst on adjustments.
      /// </summary>
      [AccessLevel(AccessLevel.SUPERVISOR), System.ComponentModel.DisplayName("3. Скидки/Наценки"), System.ComponentModel.Description("Редактирование фиксированных скидок/наценок."), Lanvarel.alpha400Net.Editors.PropertyOrder(30), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter)), System.ComponentModel.Editor(typeof(Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public ADJUSTMENT[] Adjustments
      {
        get
        {
          return storage.adjustments;
        }
        set
        {
          storage.adjustments = value;
          NotifyPropertyChanged("Adjustments");
        }
      }

      /// <summary>
      /// Needs technical-support level; the array holds 2 entries.
      /// </summary>
      [AccessLevel(AccessLevel.TECH_SUPPORT), System.ComponentModel.DisplayName("12. COM-порты"), System.ComponentModel.Description("Редактирование настроек COM портов."), Lanvarel.alpha400Net.Editors.PropertyOrder(120), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter)), System.ComponentModel.Editor(typeof(Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public UART[] Uarts
      {
        get
        {
          return storage.uarts;
        }
        set
        {
          storage.uarts = value;
          NotifyPropertyChanged("Uarts");
        }
      }

      /// <summary>
      /// The array holds 6 entries, matching SizeConst on pays.
      /// </summary>
      [AccessLevel(AccessLevel.SUPERVISOR), System.ComponentModel.DisplayName("9. Виды оплат"), System.ComponentModel.Description("Редактирование типов оплат."), Lanvarel.alpha400Net.Editors.PropertyOrder(90), System.ComponentModel.TypeConverter(typeof(Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter)), System.ComponentModel.Editor(typeof(Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(System.Drawing.Design.UITypeEditor))]
      public PAY[] PayTypes
      {
        get
        {
          return storage.pays;
        }
        set
        {
          storage.pays = value;
          NotifyPropertyChanged("PayTypes");
        }
      }

      /// <summary>
      /// Writes the whole block as SOAP, including the default sections; Restore reads files
      /// written this way.
      /// </summary>
      public override void Save(string file_path)
      {
        XmlUtil.ToSoap(storage, file_path);
      }

      /// <summary>
      /// Loads a SOAP file and replaces the block only when the file's type is known and, for an
      /// older type, the user answers Yes; password is only passed on to the base Restore.
      /// </summary>
      public override void Restore(string file_path, string password)
      {
        Object o;
        try
        {
          // GenericOptionsBinder resolves the types recorded in the file; any exception ends the
          // call with an error box and skips base.Restore and the refresh.
          o = XmlUtil.SoapToFromFile(file_path, new GenericOptionsBinder());
        }

        catch
        {
          System.Windows.Forms.MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
          return;
        }

        // Matching is by exact runtime type, so a subclass of a listed type falls to the
        // unsupported branch; each older type needs a Yes from the user before it is converted.
        if (o.GetType() == typeof(alpha400Net_1_0_35.OptionsStorage))
        {
          if (System.Windows.Forms.MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            storage = (alpha400Net_1_0_35.OptionsStorage)o;
        }

        else if (o.GetType() == typeof(alpha400Net_1_0_42.OptionsStorage_1_0_42))
        {
          // A 1.0.42 block is first cast to the 1.0.43 type and then goes through the 1.0.43
          // implicit operator below, so it follows the same upgrade path.
          if (System.Windows.Forms.MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            storage = (alpha400Net_1_0_43.OptionsStorage_1_0_43)(alpha400Net_1_0_42.OptionsStorage_1_0_42)o;
        }

        else if (o.GetType() == typeof(alpha400Net_1_0_43.OptionsStorage_1_0_43))
        {
          // A 1.0.43 block converts directly; its system options are rebuilt, so AutorizeRefund
          // starts false.
          if (System.Windows.Forms.MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            storage = (alpha400Net_1_0_43.OptionsStorage_1_0_43)o;
        }

        else if (o.GetType() == typeof(OptionsStorage_1_0_60))
          storage = (OptionsStorage_1_0_60)o;

        else
        {
          // Storage stays unchanged here, as it does after a No above, but the call still
          // continues to base.Restore and the refresh.
          System.Windows.Forms.MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        base.Restore(file_path, password);
        // Under the INotifyPropertyChanged convention an empty property name means every property
        // may have changed, so all sections are reloaded.
        this.NotifyPropertyChanged("");
      }
    }

    /// <summary>
    /// Binary image of the device options block, with fields in declaration order and no padding
    /// between them; Size pads the struct to at least this many bytes, and GetOptions and
    /// SetOptions both take their length from it.
    /// </summary>
    [Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1, Size = 8 * 0x400)] // 8192
    public struct OptionsStorage_1_0_60
    {
      /// <summary>
      /// Every ByValArray field must hold exactly SizeConst elements when marshalled, here 9 raw
      /// bytes copied through unchanged.
      /// </summary>
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1, SizeConst = 0x0009)]
      public Byte[] system_data;                                    /* System ini data                   */
      public KEYBOARD               keyboard;                       /* Keyboard options                  */
      /// <summary>
      /// Uses the 1.0.60 system options type, so the refund flag is part of the live block.
      /// </summary>
      public SYSTEM_OPTIONS_1_0_60 system_options;                  /* System options                    */
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
      public USER[]                 users;                          /* Users parameters list             */
      public CTO_USER               cto_user;                       /* CTO user parameters               */
      public HEADER_LINES           header_lines;                   /* Receipt header                    */
      public HEADER_LINES           trailer_lines;                  /* Advertising footer                */
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
      public NALOG[]                nalogs;                         /* Nalogs options                    */
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 100)]
      public DEPARTMENT[]           departments;                    /* Departments options               */
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
      public ADJUSTMENT[]           adjustments;                    /* Discount/Surcharge options        */
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 2)]
      public UART[]                 uarts;                          /* UARTs options                     */
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
      public PAY[]                  pays;                           /* Pays options                      */

      /// <summary>
      /// The default sections follow the live ones; system_options_default keeps the plain
      /// SYSTEM_OPTIONS type, so the conversions copy it without wrapping.
      /// </summary>
      public KEYBOARD               keyboard_default;               /* Keyboard options                  */
      public SYSTEM_OPTIONS         system_options_default;         /* System options                    */
      [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 10)]
      public USER[]                 users_default;                  /* Users parameters list             */
      public CTO_USER               cto_user_default;               /* CTO user parameters               */

      /// <summary>
      /// Upgrades a 1.0.35 block field by field; arrays and other reference-type fields are shared
      /// with the source, not copied, and only system_options is rebuilt, which sets AutorizeRefund
      /// to false. For example, restoring a 1.0.35 file and answering Yes leaves refund
      /// authorization off until it is edited.
      /// </summary>
      public static implicit operator OptionsStorage_1_0_60(alpha400Net_1_0_35.OptionsStorage storage)
      {
        return new OptionsStorage_1_0_60()
        {
          adjustments           = storage.adjustments,
          cto_user              = storage.cto_user,
          cto_user_default      = storage.cto_user_default,
          departments           = storage.departments,
          header_lines          = storage.header_lines,
          keyboard              = storage.keyboard,
          keyboard_default      = storage.keyboard_default,
          nalogs                = storage.nalogs,
          pays                  = storage.pays,
          system_data           = storage.system_data,
          system_options        = new SYSTEM_OPTIONS_1_0_60(storage.system_options),
          system_options_default= storage.system_options_default,
          trailer_lines         = storage.trailer_lines,
          uarts                 = storage.uarts,
          users                 = storage.users,
          users_default         = storage.users_default
        };
      }

      /// <summary>
      /// The same upgrade for 1.0.43 blocks, and through the cast in Restore for 1.0.42 blocks; a
      /// field added to OptionsStorage_1_0_60 has to be set in both operators or it stays null or
      /// zero after an upgrade.
      /// </summary>
      public static implicit operator OptionsStorage_1_0_60(alpha400Net_1_0_43.OptionsStorage_1_0_43 storage)
      {
        return new OptionsStorage_1_0_60()
        {
          adjustments           = storage.adjustments,
          cto_user              = storage.cto_user,
          cto_user_default      = storage.cto_user_default,
          departments           = storage.departments,
          header_lines          = storage.header_lines,
          keyboard              = storage.keyboard,
          keyboard_default      = storage.keyboard_default,
          nalogs                = storage.nalogs,
          pays                  = storage.pays,
          system_data           = storage.system_data,
          system_options        = new SYSTEM_OPTIONS_1_0_60(storage.system_options),
          system_options_default= storage.system_options_default,
          trailer_lines         = storage.trailer_lines,
          uarts                 = storage.uarts,
          users                 = storage.users,
          users_default         = storage.users_default
        };
      }
    }
  }
}

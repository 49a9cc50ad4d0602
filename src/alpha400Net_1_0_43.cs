/*
 * Adds the 1.0.43 layer of the device service object. It defines an options block whose system
 * options gain a scales protocol selector, reads that block from the device, wraps it for editing
 * and writes it back. GetOptions requests the fixed-size OptionsStorage_1_0_43 from the device and
 * hands it to OptionsBase_1_0_43, whose properties read and replace fields of that one storage
 * value; SetOptions sends whatever GetStorage returns. Files written by Save are read back by
 * Restore. Restore also accepts the two older storage formats and lifts them through implicit
 * conversions that set the scales protocol to none.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Design;


namespace alpha400NetSO
{
	/// <summary>
	/// Registers this class as a service object with version 1.0.043 for the given hardware id. It
	/// inherits the 1.0.42 behaviour and replaces options reading and writing, the PLU collection
	/// factory and Test.
	/// </summary>
	[global::Lanvarel.alpha400Net.ServiceObjectAttribute("Alpha-400K Service Object", "1.0.043")]
	[global::Lanvarel.alpha400Net.HardwareIdAttribute("HID\\Vid_0c70&Pid_0000&Rev_0100")]
	public class alpha400Net_1_0_43 : global::alpha400NetSO.alpha400Net_1_0_42
	{
		#region SYSTEM_OPTIONS Structure

		/// <summary>
		/// System options that add ScalesProtocol on top of the 1.0.42 set. The class declares no
		/// fields of its own, so its layout comes from the base, and the protocol value is reached
		/// through the inherited GetInt and SetInt.
		/// </summary>
		[global::System.Serializable]
		[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
		[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ExpandableObjectToEmptyStringConverter))]
		public class SYSTEM_OPTIONS_1_0_43 : alpha400Net_1_0_42.SYSTEM_OPTIONS_1_0_42
		{
			/// <summary>
			/// Values are stored as int. 0 (ScalesVoid) means no protocol is selected, and it is
			/// the value the constructor assigns when converting older options.
			/// </summary>
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.EnumTypeConverter))]
			public enum SCALES_PROTOCOL : int
			{
				[global::System.ComponentModel.Description("Не установлен")]						ScalesVoid			= 0,
				[global::System.ComponentModel.Description("Протокол МЕРА")]						ScalesMERA			= 1,
				[global::System.ComponentModel.Description("Протокол МАССА-К (№2)")]				ScalesMASSA_K		= 2,
				[global::System.ComponentModel.Description("Протокол CAS (AP)")]					ScalesCAS_AP		= 3,
			};

		    /// <summary>
		    /// Builds from any system options object through the base constructor. When the source
		    /// is not already a 1.0.43 object, the scales protocol is set to ScalesVoid; a 1.0.43
		    /// source keeps whatever the base constructor produced.
		    /// </summary>
		    public SYSTEM_OPTIONS_1_0_43(global::Lanvarel.alpha400Net.SYSTEM_OPTIONS system_options)
				: base(system_options)
			{
				if (!(system_options is SYSTEM_OPTIONS_1_0_43))
					ScalesProtocol		= SCALES_PROTOCOL.ScalesVoid;
			}

			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(250)]
			[global::System.ComponentModel.Description("Позволяет изменить протокол, по которому работают весы.")]
			[global::System.ComponentModel.DisplayName("Протокол весов")]
			public SCALES_PROTOCOL ScalesProtocol
			{
				// Getter and setter call the inherited integer accessors with the same two
				// arguments, 33 and 3, so both address the same stored value. A stored number
				// outside 0..3 is cast to an unnamed enum value rather than rejected.
				get { return (SCALES_PROTOCOL) GetInt(33, 3); }
				set { SetInt(33, 3, (int)value); }
			}
		}

		#endregion
		#region OptionsBase

		/// <summary>
		/// Editable view of one OptionsStorage_1_0_43 value. Every property reads or replaces a
		/// field of the private storage copy, and Save, Restore and GetStorage all work on that
		/// same copy.
		/// </summary>
		public class OptionsBase_1_0_43 : global::Lanvarel.alpha400Net.Options
		{
			/// <summary>
			/// Held by value because the storage is a struct. Setters assign into this field
			/// directly, so changes persist in this object, not in the value the constructor was
			/// given.
			/// </summary>
			OptionsStorage_1_0_43 storage;

			public OptionsBase_1_0_43(OptionsStorage_1_0_43 storage)
			{
				this.storage 				= storage;
			}

			#region implementation

			/// <summary>
			/// Returns the storage boxed as object, and boxing makes a copy. SetOptions sends this
			/// box, so later edits to this object do not reach a box that was already returned.
			/// </summary>
			public override object GetStorage()
			{
				return storage;
			}

			#endregion
			#region SYSTEM_OPTIONS SystemOptions

			/// <summary>Системные параметры ККМ</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter1)]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(100)]
			[global::System.ComponentModel.DisplayName("10. Системные опции")]
			[global::System.ComponentModel.Description("Редактирование системных опций ККМ.")]
			public SYSTEM_OPTIONS_1_0_43 SystemOptions
			{
				// Returns the stored reference to the system options object, so edits made to the
				// returned object change the storage without going through the setter. Only
				// replacing the whole object uses the setter and calls NotifyPropertyChanged.
				get { return storage.system_options; }
				set { storage.system_options = value; NotifyPropertyChanged("SystemOptions"); }
			}

			#endregion
			#region KEYBOARD Keyboard

			/// <summary>Расположение функций на клавиатуре</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter2)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ObjectToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.Editors.KeyboardEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(110)]
			[global::System.ComponentModel.DisplayName("11. Клавиатура")]
			[global::System.ComponentModel.Description("Программирование функций клавиатуры.")]
			public global::Lanvarel.alpha400Net.KEYBOARD Keyboard
			{
				get { return storage.keyboard; }
				set { storage.keyboard = value; NotifyPropertyChanged("Keyboard"); }
			}

			#endregion
			#region USER[] Users

			/// <summary>Массив свойств пользователей</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter1)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(20)]
			[global::System.ComponentModel.DisplayName("2. Пользователи")]
			[global::System.ComponentModel.Description("Редактирование свойств пользователей ККМ.")]
			public override global::Lanvarel.alpha400Net.USER[] Users
			{
				// Users and CtoUser override base members, so code written against the base
				// Options type also reaches these storage fields.
				get { return storage.users; }
				set { storage.users = value; NotifyPropertyChanged("Users"); }
			}

			#endregion
			#region CTO_USER CtoUser

			/// <summary>Параметры свойств специального пользователя - сотрудника ЦТО</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter2)]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(140)]
			[global::System.ComponentModel.DisplayName("14. Сотрудник ЦТО")]
			[global::System.ComponentModel.Description("Редактирование свойств сотрудника ЦТО.")]
			public override global::Lanvarel.alpha400Net.CTO_USER CtoUser
			{
				get { return storage.cto_user; }
				set { storage.cto_user = value; NotifyPropertyChanged("CtoUser"); }
			}

			#endregion
			#region HEADER_LINES Header

			/// <summary>Тексты заголовка чека</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter1)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ObjectToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.HeaderLinesEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(80)]
			[global::System.ComponentModel.DisplayName("8. Заголовок чека")]
			[global::System.ComponentModel.Description("Редактирование заголовка.")]
			public global::Lanvarel.alpha400Net.HEADER_LINES Header
			{
				// Header and Trailer share the HEADER_LINES type and editor but map to separate
				// storage fields. Both display names start with 8, and they are ordered 80 and 81.
				get { return storage.header_lines; }
				set { storage.header_lines = value; NotifyPropertyChanged("Header"); }
			}

			#endregion
			#region HEADER_LINES Trailer

			/// <summary>Тексты трейлера чека (рекламный текст)</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter1)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ObjectToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.HeaderLinesEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(81)]
			[global::System.ComponentModel.DisplayName("8. Трейлер чека")]
			[global::System.ComponentModel.Description("Редактирование рекламного текста.")]
			public global::Lanvarel.alpha400Net.HEADER_LINES Trailer
			{
				get { return storage.trailer_lines; }
				set { storage.trailer_lines = value; NotifyPropertyChanged("Trailer"); }
			}

			#endregion
			#region NALOG[] Nalogs

			/// <summary>Массив значений налоговых ставок</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter1)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(40)]
			[global::System.ComponentModel.DisplayName("4. Налоги")]
			[global::System.ComponentModel.Description("Редактирование налоговых ставок.")]
			public global::Lanvarel.alpha400Net.NALOG[] Nalogs
			{
				get { return storage.nalogs; }
				set { storage.nalogs = value; NotifyPropertyChanged("Nalogs"); }
			}

			#endregion
			#region ADJUSTMENT[] Adjustments

			/// <summary>Параметры фиксированных скидок/наценок</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter1)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(30)]
			[global::System.ComponentModel.DisplayName("3. Скидки/Наценки")]
			[global::System.ComponentModel.Description("Редактирование фиксированных скидок/наценок.")]
			public global::Lanvarel.alpha400Net.ADJUSTMENT[] Adjustments
			{
				get { return storage.adjustments; }
				set { storage.adjustments = value; NotifyPropertyChanged("Adjustments"); }
			}

			#endregion
			#region DEPARTMENT[] Departments

			/// <summary>Массив значений свойств отделов</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter1)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(50)]
			[global::System.ComponentModel.DisplayName("5. Отделы")]
			[global::System.ComponentModel.Description("Редактирование свойств отделов.")]
			public global::Lanvarel.alpha400Net.DEPARTMENT[] Departments
			{
				get { return storage.departments; }
				set { storage.departments = value; NotifyPropertyChanged("Departments"); }
			}

			#endregion
			#region UART[] Uarts

			/// <summary>Массив параметров COM-портов</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter2)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(120)]
			[global::System.ComponentModel.DisplayName("12. COM-порты")]
			[global::System.ComponentModel.Description("Редактирование настроек COM портов.")]
			public global::Lanvarel.alpha400Net.UART[] Uarts
			{
				get { return storage.uarts; }
				set { storage.uarts = value; NotifyPropertyChanged("Uarts"); }
			}

			#endregion
			#region PAY[] PayTypes

			/// <summary>Массив типов оплат</summary>
			[global::Lanvarel.alpha400Net.Options.AccessLevel(AccessLevel.Enter1)]
			[global::System.ComponentModel.TypeConverter(typeof(global::Lanvarel.alpha400Net.Editors.ArrayToEmptyStringConverter))]
			[global::System.ComponentModel.Editor(typeof(global::Lanvarel.alpha400Net.Editors.ArrayEditor), typeof(UITypeEditor))]
			[global::Lanvarel.alpha400Net.Editors.PropertyOrder(90)]
			[global::System.ComponentModel.DisplayName("9. Виды оплат")]
			[global::System.ComponentModel.Description("Редактирование типов оплат.")]
			public global::Lanvarel.alpha400Net.PAY[] PayTypes
			{
				get { return storage.pays; }
				set { storage.pays = value; NotifyPropertyChanged("PayTypes"); }
			}

			#endregion

			/// <summary>
			/// Writes the whole storage struct to a SOAP file. Restore reads such files back and
			/// recognises them by the exact runtime type of the deserialized object.
			/// </summary>
			public override void Save(string file_path)
			{
				global::Lanvarel.alpha400Net.XmlUtil.ToSoap(storage, file_path);
			}

			/// <summary>
			/// Loads a SOAP options file into storage. It takes a 1.0.43 storage as is, accepts
			/// 1.0.35 and 1.0.42 storages after a Yes answer by converting them through the
			/// implicit operators below, and reports any other type. A failed read returns early,
			/// leaving storage untouched and skipping base.Restore and the notification. Every path
			/// past the read, including a declined prompt or an unknown type, goes on to
			/// base.Restore with the same path and password.
			/// </summary>
			public override void Restore(string file_path, string password)
			{
				object obj;

				try
				{
					obj = global::Lanvarel.alpha400Net.XmlUtil.SoapToFromFile(file_path, new GenericOptionsBinder());
				}
				catch (Exception)
				{
					MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				if (obj.GetType() == typeof(alpha400Net_1_0_35.OptionsStorage))
				{
					// On Yes, the assignment goes through the implicit operator from the 1.0.35
					// storage, which wraps system options so the scales protocol becomes
					// ScalesVoid. On No, the current storage stays.
					if (MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						// преобразовываем в структуру последней версии
						storage = (alpha400Net_1_0_35.OptionsStorage)obj;
					}
				}
				else if (obj.GetType() == typeof(alpha400Net_1_0_42.OptionsStorage_1_0_42))
				{
					// Same prompt for 1.0.42 files. The cast selects the 1.0.42 operator, whose
					// system options wrapper also sets the scales protocol to ScalesVoid unless
					// the source is already a 1.0.43 object.
					if (MessageBox.Show("Загружаемый файл более ранней версии.\nНекоторые поля будут выставлены в значения по-умолчанию.\nПродолжить?", "Предупреждение.", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						// преобразовываем в структуру последней версии
						storage = (alpha400Net_1_0_42.OptionsStorage_1_0_42)obj;
					}
				}
				else if (obj.GetType() == typeof(OptionsStorage_1_0_43))
				{
					// Current format: the unboxing cast copies the struct into storage, and
					// nothing is converted.
					storage = (OptionsStorage_1_0_43)obj;
				}
				else
				{
					MessageBox.Show("Версия файла не поддерживается.", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				base.Restore(file_path, password);

				// Passes an empty property name instead of a single name, since storage may have
				// been replaced as a whole.
				NotifyPropertyChanged("");
			}
		}


		#endregion
		#region OptionsStorage structure

		/// <summary>Структура хранения объекта Options</summary>
		/// <remarks>В этой структуре должны быть только блитовые данные. Все строки в хранении указатели, все массивы константного размера. Так структура может быть обработана маршаллингом и может храниться в файле или передаваться по сериальному порту.</remarks>
		[global::System.Serializable]
		[global::System.Runtime.InteropServices.StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8192)]
		public struct OptionsStorage_1_0_43
		{
			#region implementation

			/// <summary>
			/// Sequential layout with Pack 1 means declaration order and each SizeConst fix the
			/// byte offset of every later field inside the 8192-byte block. Inserting, reordering
			/// or resizing a field shifts everything after it in what GetOptions reads and
			/// SetOptions writes.
			/// </summary>
			[global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 9, ArraySubType = UnmanagedType.U1)]
			public byte[] system_data;
			public global::Lanvarel.alpha400Net.KEYBOARD keyboard;
			public SYSTEM_OPTIONS_1_0_43 system_options;
			[global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public global::Lanvarel.alpha400Net.USER[] users;
			public global::Lanvarel.alpha400Net.CTO_USER cto_user;
			public global::Lanvarel.alpha400Net.HEADER_LINES header_lines;
			public global::Lanvarel.alpha400Net.HEADER_LINES trailer_lines;
			[global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public global::Lanvarel.alpha400Net.NALOG[] nalogs;
			[global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
			public global::Lanvarel.alpha400Net.DEPARTMENT[] departments;
			[global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public global::Lanvarel.alpha400Net.ADJUSTMENT[] adjustments;
			[global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
			public global::Lanvarel.alpha400Net.UART[] uarts;
			[global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public global::Lanvarel.alpha400Net.PAY[] pays;
			/// <summary>
			/// Default copies of the keyboard, system options, users and CTO user follow the
			/// working fields. system_options_default keeps the plain base SYSTEM_OPTIONS type,
			/// unlike system_options.
			/// </summary>
			public global::Lanvarel.alpha400Net.KEYBOARD keyboard_default;
			public global::Lanvarel.alpha400Net.SYSTEM_OPTIONS system_options_default;
			[global::System.Runtime.InteropServices.MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public global::Lanvarel.alpha400Net.USER[] users_default;
			public global::Lanvarel.alpha400Net.CTO_USER cto_user_default;

			/// <summary>
			/// Lifts a 1.0.35 storage. Every field is assigned straight across except
			/// system_options, which is wrapped in a new SYSTEM_OPTIONS_1_0_43 so it gains
			/// ScalesProtocol, set to ScalesVoid unless the source already is 1.0.43. Because the
			/// operator is implicit, the plain assignment in Restore invokes it.
			/// </summary>
			public static implicit operator OptionsStorage_1_0_43(alpha400Net_1_0_35.OptionsStorage storage)
			{
				return new OptionsStorage_1_0_43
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
					system_options = new SYSTEM_OPTIONS_1_0_43(storage.system_options),
					system_options_default = storage.system_options_default,
					trailer_lines = storage.trailer_lines,
					uarts = storage.uarts,
					users = storage.users,
					users_default = storage.users_default
				};
			}

			/// <summary>
			/// Same field mapping for a 1.0.42 storage; the two operators differ only in their
			/// source type.
			/// </summary>
			public static implicit operator OptionsStorage_1_0_43(alpha400Net_1_0_42.OptionsStorage_1_0_42 storage)
			{
				return new OptionsStorage_1_0_43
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
					system_options = new SYSTEM_OPTIONS_1_0_43(storage.system_options),
					system_options_default = storage.system_options_default,
					trailer_lines = storage.trailer_lines,
					uarts = storage.uarts,
					users = storage.users,
					users_default = storage.users_default
				};
			}

			#endregion
		}

		#endregion

		/// <summary>
		/// Sends a read command sized by Marshal.SizeOf of the storage struct, which is 8192 under
		/// the declared Size as long as the fields fit. It passes the struct type to Request,
		/// unboxes the result and wraps that copy in a new editable options object.
		/// </summary>
		protected override global::Lanvarel.alpha400Net.Options GetOptions()
		{
			return new OptionsBase_1_0_43((OptionsStorage_1_0_43)Request(new global::Lanvarel.alpha400Net.EcrDevice.EcrCMD_READ(7, 32768, (ushort)Marshal.SizeOf(typeof(OptionsStorage_1_0_43))), typeof(OptionsStorage_1_0_43), global::alpha400NetSO.Resources.IDS_READING_OPTIONS));
		}

		/// <summary>
		/// Sends the boxed storage from GetStorage with a write command that carries the same
		/// struct size GetOptions reads. Because both take the size from the struct, reads and
		/// writes stay in step if the layout changes.
		/// </summary>
		protected override void SetOptions(global::Lanvarel.alpha400Net.Options options)
		{
			Request(new global::Lanvarel.alpha400Net.EcrDevice.EcrCMD_OPTIONS_WRITE((ushort)Marshal.SizeOf(typeof(OptionsStorage_1_0_43))), options.GetStorage(), global::alpha400NetSO.Resources.IDS_WRITING_OPTIONS);
		}

		/// <summary>
		/// Builds the PLU collection with delegates created from base.ReadPage and base.WritePage.
		/// C# binds such delegates to the base class implementations, so overrides of those methods
		/// in later subclasses are not called through them.
		/// </summary>
		protected override global::Lanvarel.alpha400Net.PluCollection CreatePluCollection()
		{
			return new PluCollection_1_0_43(new alpha400Net_1_0_35.PluCollection_1_0_35.ReadPageDelegate(base.ReadPage), new alpha400Net_1_0_35.PluCollection_1_0_35.WritePageDelegate(base.WritePage));
		}

		#region PluCollection

		/// <summary>
		/// PLU collection for this layer. It takes the same page read and write delegates as the
		/// 1.0.35 collection and passes the Z report page list to the base unchanged.
		/// </summary>
		protected class PluCollection_1_0_43
				: alpha400Net_1_0_35.PluCollection_1_0_35
		{
			public PluCollection_1_0_43(ReadPageDelegate ReadPage, WritePageDelegate WritePage)
				: base(ReadPage, WritePage)
			{
			}

			protected override void SetZReportPageList(List<RecordsPageDescriptor> pdList)
			{
				base.SetZReportPageList(pdList);
			}
		}
		#endregion

		/// <summary>
		/// Shows this class's version in a message box; each later version class overrides it with
		/// its own number.
		/// </summary>
		public override void Test()
		{
			MessageBox.Show("1.0.43");
		}
	}
}

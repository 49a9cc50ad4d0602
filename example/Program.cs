// The example does the host's part: it connects the device stand-in, creates the service
// object for the device's firmware and shows its options with the actions that it offers.
// Started as: example <firmware version> [serial number]
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.EcrDevice;

namespace example
{
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its file dialogs; Main returns 2
        /// without a firmware version, 1 when no service object matches, and 0 after the window
        /// closes.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("example <firmware version> [serial number]");
                return 2;
            }
            // The second argument is the serial number, defaulting to 0000001, and the first the
            // firmware version, so "example 1.0.35" opens a device with serial 0000001.
            Ecr ecr = new Ecr(args.Length > 1 ? args[1] : "0000001", args[0]);
            EcrServiceObject so = Open(ecr);
            if (so == null)
            {
                MessageBox.Show("Нет объекта обслуживания для версии " + ecr.FwVersion + ".", "Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 1;
            }
            Application.Run(new ExplorerForm(so));
            return 0;
        }

        /// <summary>
        /// Creates the class of alpha400NetSO whose ServiceObject version is the device's firmware
        /// version and whose HardwareId is the device's, and opens it on the device; null if none.
        /// </summary>
        public static EcrServiceObject Open(Ecr ecr)
        {
            // Versions compare as System.Version values, not strings, so firmware "1.0.35" matches
            // the attribute "1.0.035" because each part parses to the same number; a firmware
            // string Version cannot parse throws here.
            Version version = new Version(ecr.FwVersion);
            // Only public types of the assembly holding alpha400Net_1_0_35 are scanned, and the
            // first class with both attributes, an equal version and an identical hardware id
            // string wins.
            foreach (Type type in typeof(alpha400NetSO.alpha400Net_1_0_35).Assembly.GetExportedTypes())
            {
                // With inherit false the attributes must sit on the class itself, so a subclass is
                // not matched through its base's attributes.
                ServiceObjectAttribute service = type.GetCustomAttribute<ServiceObjectAttribute>(false);
                HardwareIdAttribute hardware = type.GetCustomAttribute<HardwareIdAttribute>(false);
                if (service != null && hardware != null && new Version(service.Version) == version && hardware.Id == ecr.HardwareId)
                {
                    // CreateInstance needs a public parameterless constructor; the object is
                    // opened on the device before it is handed out, since its members read from
                    // the device.
                    EcrServiceObject so = (EcrServiceObject)Activator.CreateInstance(type);
                    so.Open(ecr);
                    return so;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Shows one service object's options in a property grid; the options field holds the view last
    /// read, and Write, Save and Restore all act on that same object.
    /// </summary>
    class ExplorerForm : Form
    {
        readonly EcrServiceObject so;
        readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
        Options options;

        public ExplorerForm(EcrServiceObject so)
        {
            this.so = so;
            Text = so.DeviceName;
            Width = 640;
            Height = 560;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            AddButton(buttons, "Прочитать", ReadOptions);
            // The lambda reads the field at click time, so Write sends whichever options object
            // the last read left there, with any edits made in the grid.
            AddButton(buttons, "Записать", () => so.WriteOptions(options));
            AddButton(buttons, "Сохранить", SaveOptions);
            AddButton(buttons, "Восстановить", RestoreOptions);
            AddButton(buttons, "Тест", so.Test);
            AddButton(buttons, "PLU", ShowPlu);
            // The grid is added before the top-docked panel: Windows Forms docks the last-added
            // control first, so the panel takes its strip at the top and the grid fills the rest.
            Controls.Add(grid);
            Controls.Add(buttons);
            // Reading in the constructor means options is set before any button can be clicked.
            ReadOptions();
        }

        static void AddButton(FlowLayoutPanel panel, string text, Action action)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) => action();
            panel.Controls.Add(button);
        }

        void ReadOptions()
        {
            options = so.ReadOptions();
            // Any change on the options, restores from file included, redraws the grid; each read
            // subscribes on its new object.
            options.PropertyChanged += (sender, e) => grid.Refresh();
            grid.SelectedObject = options;
        }

        void SaveOptions()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    options.Save(dialog.FileName);
                }
            }
        }

        void RestoreOptions()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // No password is passed; a refused file leaves the options as they were.
                    options.Restore(dialog.FileName, null);
                }
            }
        }

        void ShowPlu()
        {
            PluCollection plu = so.ReadPlu();
            string text = "Страницы PLU:\n";
            // PageList and Pages share indices: Pages[i] holds the records of the page PageList[i]
            // names, e.g. page 3 with two records gives "стр. 3: 101 - 500, 102 - 700".
            for (int i = 0; i < plu.PageList.Count; i++)
            {
                text += "стр. " + plu.PageList[i].Page + ": " + String.Join(", ", plu.Pages[i].Select(r => r.code + " - " + r.price)) + "\n";
            }
            // Z-report pages are listed only with their record counts, e.g. "4 (10)"; their
            // records are not read.
            text += "Страницы Z-отчета: " + String.Join(", ", plu.ZReportPageList.Select(pd => pd.Page + " (" + pd.Count + ")"));
            MessageBox.Show(text, "PLU");
        }
    }
}

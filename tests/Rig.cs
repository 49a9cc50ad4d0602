using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Lanvarel.alpha400Net;
using Lanvarel.alpha400Net.EcrDevice;

// Message boxes are answered from a timer, one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part for the tests: a device, its service object and its message boxes.</summary>
static class Rig
{
    public const int OptionsAddress = 0x8000;

    public static EcrServiceObject Open(string version, out Ecr ecr)
    {
        ecr = new Ecr("1234567", version);
        return example.Program.Open(ecr);
    }

    /// <summary>The device's options block, as EcrCMD_READ(7, 0x8000, 8192) reads it.</summary>
    public static byte[] Block(Ecr ecr)
    {
        return ecr.Memory(7).Skip(OptionsAddress).Take(8192).ToArray();
    }

    /// <summary>Fills the options block with bytes that differ from field to field.</summary>
    public static void Fill(Ecr ecr)
    {
        for (int i = 0; i < 8192; i++)
        {
            ecr.Memory(7)[OptionsAddress + i] = (byte)(i % 251 + 1);
        }
    }

    /// <summary>Offset and size of each field of a storage layout, in the order of the device block.</summary>
    public static Dictionary<string, Tuple<int, int>> Fields(Type storage)
    {
        List<FieldInfo> fields = storage.GetFields().Where(f => !f.IsStatic).OrderBy(f => (int)Marshal.OffsetOf(storage, f.Name)).ToList();
        Dictionary<string, Tuple<int, int>> ranges = new Dictionary<string, Tuple<int, int>>();
        for (int i = 0; i < fields.Count; i++)
        {
            int offset = (int)Marshal.OffsetOf(storage, fields[i].Name);
            int end = i + 1 < fields.Count ? (int)Marshal.OffsetOf(storage, fields[i + 1].Name) : offset + Marshal.SizeOf(fields[i].FieldType);
            ranges[fields[i].Name] = Tuple.Create(offset, end - offset);
        }
        return ranges;
    }

    /// <summary>A property as the class that declares it last has it (1.0.43 hides ScalesProtocol).</summary>
    public static PropertyInfo Property(object target, string name)
    {
        for (Type type = target.GetType(); ; type = type.BaseType)
        {
            PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (property != null)
            {
                return property;
            }
        }
    }

    /// <summary>
    /// Runs the action and answers each message box it opens with the next button text of
    /// answers ("OK" once they run out); returns each box's caption and text.
    /// </summary>
    public static List<string> Answer(Action action, params string[] answers)
    {
        List<string> boxes = new List<string>();
        HashSet<Form> answered = new HashSet<Form>();
        using (Timer timer = new Timer { Interval = 50 })
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    string answer = boxes.Count < answers.Length ? answers[boxes.Count] : "OK";
                    Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == answer);
                    if (text != null && button != null && answered.Add(form))
                    {
                        boxes.Add(form.Text + " " + text.GetValue(form));
                        button.PerformClick();
                    }
                }
            };
            timer.Start();
            action();
        }
        return boxes;
    }
}

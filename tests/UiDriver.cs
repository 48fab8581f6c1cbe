// Test helper: the desktop program started from the install folder (so Application.StartupPath
// is that folder) and driven through stdin, one command a line, one answer line each:
//   click <name or text>   clicks the button of that Name or Text in the newest window holding one
//   set <name> <value>     sets a CheckBox (True/False), a ComboBox (index), the focused item of a
//                          ListView (index) or any other control's Text (a ComboBox's too)
//   grid <name>            a DataGridView's cells: rows joined by " ; ", cells by ",", "*" before a selected row
//   text <name>            a control's Text
//   enabled <name>         whether a control is enabled (True/False)
//   forms                  each open window: its type, caption and texts (a message box's message)
//   close <type>           closes the open windows of that type
//   mail <body>            EmailFunction.Email.SendMail with the mail lines 8-10 of config.co
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using UserInterface;

static class UiDriver
{
    static Form1 main;

    [STAThread]
    static void Main()
    {
        Application.ThreadException += (s, e) => Console.Error.WriteLine(e.Exception);
        main = new Form1();
        main.Shown += (s, e) => new Thread(Serve) { IsBackground = true }.Start();
        Application.Run(main);
    }

    static void Serve()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, 3);
            string answer;
            try
            {
                if (words[0] == "click")
                {
                    Control c = (Control)main.Invoke(new Func<Control>(() => Find(words[1] + (words.Length > 2 ? " " + words[2] : ""))));
                    // (what a click throws goes to stderr, as Application.ThreadException's)
                    main.BeginInvoke(new Action(() => { try { ((Button)c).PerformClick(); } catch (Exception ex) { Console.Error.WriteLine(ex); } }));
                    Thread.Sleep(500);
                    answer = "ok";
                }
                else if (words[0] == "mail")
                {
                    string[] config = System.IO.File.ReadAllLines(System.IO.Path.Combine(Application.StartupPath, "config.co"));
                    main.BeginInvoke(new Action(() => EmailFunction.Email.SendMail(config[8].Split(','), config[9].Split(','), config[10].Split(','), line.Substring(5))));
                    Thread.Sleep(500);
                    answer = "ok";
                }
                else answer = ((string)main.Invoke(new Func<string>(() => Do(words)))).Replace("\r", "").Replace('\n', ' ');
            }
            catch (Exception ex) { answer = "error " + ex.ToString().Replace('\n', ' '); }
            Console.WriteLine(answer);
        }
        Environment.Exit(0);
    }

    static string Do(string[] words)
    {
        switch (words[0])
        {
            case "set":
                Control c = Find(words[1]);
                int index;
                if (c is CheckBox) ((CheckBox)c).Checked = bool.Parse(words[2]);
                else if (c is ComboBox && int.TryParse(words[2], out index)) ((ComboBox)c).SelectedIndex = index;
                else if (c is ListView) ((ListView)c).Items[int.Parse(words[2])].Focused = ((ListView)c).Items[int.Parse(words[2])].Selected = true;
                else c.Text = words.Length > 2 ? words[2] : "";
                return "ok";
            case "text":
                return Find(words[1]).Text;
            case "enabled":
                return Find(words[1]).Enabled.ToString();
            case "grid":
                return string.Join(" ; ", ((DataGridView)Find(words[1])).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                    .Select(r => (r.Selected ? "*" : "") + string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.FormattedValue)))));
            case "close":
                foreach (Form f in Forms().Where(f => f.GetType().Name == words[1]).ToList()) f.Close();
                return "ok";
            default:
                return string.Join(" | ", Forms().Select(f => f.GetType().Name + ": " + f.Text + ": " + string.Join("; ", Texts(f))));
        }
    }

    static IEnumerable<Form> Forms()
    {
        return Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
    }

    static IEnumerable<string> Texts(Control control)
    {
        var field = control.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        if (field != null) yield return (string)field.GetValue(control);
        foreach (Control c in control.Controls)
        {
            if ((c is Label || c is TextBox) && c.Text != "") yield return c.Text;
            if (c is ListView) foreach (ListViewItem item in ((ListView)c).Items) yield return string.Join(",", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            foreach (string text in Texts(c)) yield return text;
        }
    }

    static Control Find(string name)
    {
        foreach (Form f in Forms().Reverse())
        {
            Control c = All(f).FirstOrDefault(x => x.Name == name || x.Text == name);
            if (c != null) return c;
        }
        throw new ArgumentException("no control " + name);
    }

    static IEnumerable<Control> All(Control control)
    {
        foreach (Control c in control.Controls)
        {
            yield return c;
            foreach (Control inner in All(c)) yield return inner;
        }
    }
}

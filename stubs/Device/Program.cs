// Stands in for the phone's screen and fingers: starts the app on the device stand-in and reads a
// person's commands from stdin (see Help). The main thread is this program's own thread.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Acr.UserDialogs;

namespace DeviceStandIn
{
    static class Program
    {
        const string Help =
@"page                    show the page: title, texts, fields, buttons, list rows
set <Property> <value>  set a property of the page's view model (BindingContext)
run <Command> [param]   run a command of the page's view model
click <text>            tap the button (or tile, toolbar item) with that text
select <n> [text]       tap row n of the page's list (or the [icon] or button with that text in the row)
type [n] <field>: <text>
                        type into the entry or editor with that placeholder (in row n of the list):
                        it gets the focus, the text, then loses the focus, as with the keyboard
tap <button>            answer the newest open dialog that has that button
dialogs                 list the open dialogs
menu                    open / close the side menu
back                    the back button
wait [seconds]          let the app run (default 2 s)
quit";

        static int Main(string[] args)
        {
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };

            DeviceHost.Print("Device stand-in, data folder " + (args.FirstOrDefault() ?? DeviceHost.DefaultDataFolder) + ". Commands: help");
            DeviceHost.Start(args.FirstOrDefault());
            reader.Start();
            while (!DeviceHost.Closed)
            {
                DeviceHost.RunUntil(() => lines.Count > 0 || lines.IsCompleted || DeviceHost.Closed, Timeout.InfiniteTimeSpan);
                if (DeviceHost.Closed || !lines.TryTake(out var line))
                    break;
                // Commands run on the main thread, as a touch would.
                DeviceStandIn.MainThread.RunAsMain(() => { Run(line.Trim()); return 0; });
                if (line.Trim() == "quit")
                    break;
            }
            return 0;
        }

        static void Run(string line)
        {
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return;
            string rest = parts.Length > 1 ? parts[1].Trim() : null;
            try
            {
                switch (parts[0])
                {
                    case "help":
                        DeviceHost.Print(Help);
                        break;
                    case "page":
                        foreach (var text in DeviceHost.Describe(DeviceHost.CurrentPage))
                            DeviceHost.Print(text);
                        break;
                    case "set":
                        Set(rest);
                        break;
                    case "run":
                        RunCommand(rest);
                        break;
                    case "click":
                        if (!DeviceHost.Click(rest))
                            DeviceHost.Print("no button \"" + rest + "\" on the page");
                        break;
                    case "select":
                        var row = rest.Split(' ', 2);
                        if (!DeviceHost.Select(int.Parse(row[0]), row.Length > 1 ? row[1] : null))
                            DeviceHost.Print(row.Length > 1 ? "no \"" + row[1] + "\" in row " + row[0] : "no such row");
                        break;
                    case "type":
                        Type(rest);
                        break;
                    case "tap":
                        var dialog = UserDialogs.OpenDialogs.LastOrDefault(d => d.Buttons.Contains(rest));
                        if (dialog == null)
                            DeviceHost.Print("no open dialog with \"" + rest + "\"");
                        else
                            dialog.Tap(rest);
                        break;
                    case "dialogs":
                        foreach (var d in UserDialogs.OpenDialogs)
                            DeviceHost.Print($"[{d.Kind}] {d.Title}: {d.Message}  [{string.Join("] [", d.Buttons)}]");
                        break;
                    case "menu":
                        if (!DeviceHost.Menu())
                            DeviceHost.Print("no side menu on this page");
                        break;
                    case "back":
                        DeviceHost.Back();
                        break;
                    case "wait":
                        DeviceHost.Pump(TimeSpan.FromSeconds(rest == null ? 2 : double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)));
                        break;
                    case "quit":
                        break;
                    default:
                        DeviceHost.Print("unknown command; help lists them");
                        break;
                }
            }
            catch (Exception e)
            {
                DeviceHost.Print("error: " + (e.InnerException ?? e).Message);
            }
        }

        static object Model()
        {
            var model = DeviceHost.CurrentPage?.BindingContext;
            if (model == null)
                throw new InvalidOperationException("the page has no view model");
            return model;
        }

        static void Set(string rest)
        {
            var parts = rest.Split(' ', 2);
            var model = Model();
            var property = model.GetType().GetProperty(parts[0]) ?? throw new InvalidOperationException("no property " + parts[0]);
            string text = parts.Length > 1 ? parts[1] : "";
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            object value = text == "" && type != typeof(string) ? null : TypeDescriptor.GetConverter(type).ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, text);
            property.SetValue(model, value);
        }

        static void Type(string rest)
        {
            int colon = rest?.IndexOf(':') ?? -1;
            if (colon < 0)
                throw new InvalidOperationException("type [n] <field>: <text>");
            var field = rest.Substring(0, colon).Trim();
            var text = rest.Substring(colon + 1).Trim();
            var first = field.Split(' ', 2);
            int? row = null;
            if (int.TryParse(first[0], out var n))
            {
                row = n;
                field = first.Length > 1 ? first[1].Trim() : "";
            }
            if (!DeviceHost.Type(field, text, row))
                DeviceHost.Print("no field \"" + field + "\"" + (row == null ? " on the page" : " in row " + row));
        }

        static void RunCommand(string rest)
        {
            var parts = rest.Split(' ', 2);
            var model = Model();
            var command = model.GetType().GetProperty(parts[0])?.GetValue(model) as ICommand ?? throw new InvalidOperationException("no command " + parts[0]);
            object parameter = parts.Length > 1 ? parts[1] : null;
            if (!command.CanExecute(parameter))
                DeviceHost.Print(parts[0] + " is disabled");
            else
                command.Execute(parameter);
        }
    }
}

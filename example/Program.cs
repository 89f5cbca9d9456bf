/*
 * Drives the add-in from a console the way the host would. It builds the toolbar collection,
 * command manager and document, hands them to AppAddIn.Load, and prints what ended up on the
 * "LineText" toolbar and in the command list. Command-line arguments come in pairs of text and
 * "x,y". For each pair it types the text into the combo box, clicks the button and then picks the
 * point, so the pick goes to whichever command the manager is running after the click. At the end
 * it prints the document's shapes, unloads the add-in and lists the commands again.
 */
namespace RCAddInToolBarCS.Example
{
    using RootPro.RootProCAD;
    using RootPro.RootProCAD.Command;
    using RootPro.RootProCAD.Geometry;
    using RootPro.RootProCAD.UI;
    using System;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Does the host's part: starts AppAddIn, then for each text and point types, presses and picks.
    /// Usage: RCAddInToolBarCS.Example.exe [text x,y]...
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            // The encoding has no byte-order mark, so the Japanese button and command names print
            // as plain UTF-8.
            Console.OutputEncoding = new UTF8Encoding(false);
            ToolBarCollection toolBars = new ToolBarCollection();
            CommandManager commandManager = new CommandManager();
            Document document = new Document();
            AppAddIn addIn = new AppAddIn();
            addIn.Load(toolBars, commandManager, document);

            //起動で作られたツールバー
            ToolBar tb = toolBars.FindByText("LineText")[0];
            Console.WriteLine("toolbar " + tb.Text);
            ToolBarButtonItem button = null;
            ToolBarComboBoxItem comboBox = null;
            // If the toolbar has several items of one type, button and comboBox keep the last one,
            // and the argument loop below uses only those two.
            foreach (ToolBarItem item in tb.Items)
            {
                Console.Write("  " + item.GetType().Name + " " + item.Name);
                if (item is ToolBarButtonItem)
                {
                    button = (ToolBarButtonItem)item;
                    Console.Write(": " + button.Text + ", image " + button.Image.Width + "x" + button.Image.Height);
                }
                if (item is ToolBarComboBoxItem)
                {
                    comboBox = (ToolBarComboBoxItem)item;
                    Console.Write(": " + string.Join(", ", comboBox.GetItems()) + "; selected " + comboBox.Text);
                }
                Console.WriteLine();
            }
            PrintCommands(commandManager);

            //文字を入力してボタンを押し、点を選ぶ
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                // Arguments are read in pairs, and an odd last argument is skipped by the i + 1
                // bound; for "Hello" "10,20", xy is {"10", "20"}.
                string[] xy = args[i + 1].Split(',');
                comboBox.Text = args[i];
                button.PerformClick();
                // Invariant culture keeps '.' as the decimal mark, so "-3.5,0" parses the same on
                // any locale and never clashes with the comma between x and y.
                commandManager.PickPoint(new Point2d(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture)));
                Console.WriteLine("\"" + args[i] + "\" at " + args[i + 1] + ": list " + string.Join(", ", comboBox.GetItems()));
            }

            Console.WriteLine("shapes:");
            foreach (TextShape shape in document.CurrentDrawing.Shapes)
                Console.WriteLine("  \"" + shape.Text + "\" at (" + shape.Point.X + ", " + shape.Point.Y + ")");

            // The second listing after Unload shows which commands are still registered once the
            // add-in has shut down.
            addIn.Unload();
            PrintCommands(commandManager);
        }

        static void PrintCommands(CommandManager commandManager)
        {
            Console.WriteLine("commands: " + commandManager.Commands.Count);
            foreach (var pair in commandManager.Commands)
                Console.WriteLine("  " + pair.Key + " (" + pair.Value.Name + "), parameters " + pair.Value.ParameterGroups.Count);
        }
    }
}

/*
 * Tests AppAddIn against the in-memory host. Start loads a new add-in into the toolBars,
 * commandManager and document fields, and Place drives it as a user would: text into the combo
 * box, a button click, then a point pick. The tests cover the startup toolbar and command, a
 * second load onto a toolbar left from the first, placed shapes, the combo box history rules and
 * command removal on unload. xUnit makes a fresh instance per test, so each test starts from empty
 * fields.
 */
namespace RCAddInToolBarCS.Tests
{
    using RootPro.RootProCAD;
    using RootPro.RootProCAD.Command;
    using RootPro.RootProCAD.Geometry;
    using RootPro.RootProCAD.UI;
    using System.Linq;
    using Xunit;

    public class AppAddInTests
    {
        ToolBarCollection toolBars = new ToolBarCollection();
        CommandManager commandManager = new CommandManager();
        Document document = new Document();

        AppAddIn Start()
        {
            AppAddIn addIn = new AppAddIn();
            addIn.Load(toolBars, commandManager, document);
            return addIn;
        }

        ToolBarComboBoxItem ComboBox
        {
            // This relies on the layout checked at startup: the button is first, a plain item
            // second and the combo box third.
            get { return (ToolBarComboBoxItem)toolBars[0].Items[2]; }
        }

        //文字を入力してボタンを押し、点を選ぶ
        void Place(string text, double x, double y)
        {
            ComboBox.Text = text;
            ((ToolBarButtonItem)toolBars[0].Items[0]).PerformClick();
            // PickPoint is ignored while no command is running, so the pick has to come after the
            // click.
            commandManager.PickPoint(new Point2d(x, y));
        }

        [Fact]
        public void StartupBuildsToolBarAndRegistersCommand()
        {
            Start();

            ToolBar tb = Assert.Single(toolBars);
            Assert.Equal("LineText", tb.Text);
            Assert.Equal(3, tb.Items.Count);
            ToolBarButtonItem button = Assert.IsType<ToolBarButtonItem>(tb.Items[0]);
            Assert.Equal("文字", button.Text);
            Assert.Equal(16, button.Image.Width);
            Assert.IsType<ToolBarItem>(tb.Items[1]);
            Assert.Equal(new[] { "ABC", "DEF", "GHI" }, ComboBox.GetItems());
            Assert.Equal("ABC", ComboBox.Text);
            Command command = commandManager.Commands["RcSampleLineTextCS"];
            Assert.Equal("1 行文字列", command.Name);
            Assert.Equal(ParameterItemType.Point, command.GetParameterItemByID(0).ParameterType);
        }

        [Fact]
        public void StartupOnExistingToolBarWiresItsButtonAgain()
        {
            // The first add-in is unloaded, but toolBars is kept while the command manager and
            // document are replaced. The second Start must reuse the existing toolbar instead of
            // adding another, and its button must still place text.
            Start().Unload();
            commandManager = new CommandManager();
            document = new Document();
            Start();

            Place("ABC", 1, 2);

            Assert.Single(toolBars);
            Assert.Equal("ABC", Assert.Single(document.CurrentDrawing.Shapes).Text);
        }

        [Fact]
        public void PickedPointsPlaceTextAndListIt()
        {
            Start();

            Place("Hello", 10, 20);
            Place("World", -3.5, 0);

            Assert.Equal(new[] { "Hello", "World" }, document.CurrentDrawing.Shapes.Select(s => s.Text));
            TextShape last = document.CurrentDrawing.Shapes[1];
            Assert.Equal(-3.5, last.Point.X);
            Assert.Equal(0, last.Point.Y);
            // Newest text comes first: "World" was placed last, then "Hello", both ahead of the
            // three starting entries. The selection goes back to index 0.
            Assert.Equal(new[] { "World", "Hello", "ABC", "DEF", "GHI" }, ComboBox.GetItems());
            Assert.Equal(0, ComboBox.SelectedIndex);
        }

        [Fact]
        public void ListRules()
        {
            Start();

            //リストにある文字は先頭に移る
            Place("GHI", 0, 0);
            Assert.Equal(new[] { "GHI", "ABC", "DEF" }, ComboBox.GetItems());
            Place("GHI", 0, 0);
            Assert.Equal(new[] { "GHI", "ABC", "DEF" }, ComboBox.GetItems());

            //最大15
            for (int i = 1; i <= 13; i++)
                Place("T" + i, 0, 0);
            // GHI, ABC and DEF plus T1 to T13 make 16 entries. The list is cut to 15, so the
            // oldest, DEF, drops and ABC is now last.
            string[] items = ComboBox.GetItems();
            Assert.Equal(15, items.Length);
            Assert.Equal("T13", items[0]);
            Assert.Equal("ABC", items[14]);

            //空の文字は配置しない
            Place("", 0, 0);
            // There are 15 shapes so far (GHI twice and T1 to T13), so placing an empty text adds
            // none.
            Assert.Equal(15, document.CurrentDrawing.Shapes.Count);
        }

        [Fact]
        public void ShutdownRemovesCommand()
        {
            Start().Unload();

            Assert.Empty(commandManager.Commands);
        }
    }
}

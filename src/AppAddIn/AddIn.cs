/*
 * Builds a toolbar in the CAD host with a text button and an editable combo box, and registers a
 * command that asks for one point and places the combo box text there as a text shape.
 * FinishInitialization attaches the Startup and Shutdown handlers and then raises Startup, which
 * runs SetToolBar. Clicking the button runs the command, and each point change reaches
 * DrawLineText, which draws the text and moves it to the top of the combo list. Shutdown removes
 * the command again. The toolbar, button and combo box are found again by text and name, so those
 * strings are shared between creation and lookup.
 */
namespace RCAddInToolBarCS
{
    using RootPro.RootProCAD;
    using RootPro.RootProCAD.Command;
    using RootPro.RootProCAD.Geometry;
    using RootPro.RootProCAD.UI;
    using System;
    using System.AddIn;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Diagnostics;
    using System.Reflection;
    using RCAddInToolBarCS.Properties;

    /// <summary>
    /// The root class represents the AddIn for RootPro RootPro-CAD. 
    /// </summary>
    [AddIn("AppAddIn", Version = "1.0", Publisher = "", Description = "")]
    public sealed class AppAddIn : ApplicationEntryPoint
    {
        #region Internal properties

        //宣言
        string toolBarName = "LineText";
        /// <summary>
        /// SetToolBar looks up this name to reattach the Click handler when the toolbar already
        /// exists.
        /// </summary>
        string buttonName1 = "RcSampleLineTextCommand1";     //文字を配置する操作
        /// <summary>
        /// DrawLineText finds the combo box by this name, so it must match the name set when the
        /// box is created.
        /// </summary>
        string comboBoxName1 = "RcSampleLineTextcomboBox1";  //ComboBoxリストを作成
        /// <summary>
        /// Key passed to AddCommand, ExecuteCommand and RemoveCommand; all three must use the same
        /// string.
        /// </summary>
        string commandRegisterName = "RcSampleLineTextCS";   //コマンド登録する名前
        string commandName1 = "1 行文字列";                 //文字入力する操作名前
        /// <summary>
        /// Caps the list only when a new string is inserted; a list that already holds the string
        /// keeps its length.
        /// </summary>
        int maxComboBoxListSize = 15;                        //リストサイズ最大15
		#endregion

		#region Internal methods
		private void AppAddIn_Startup(object sender, EventArgs e)
        {
            //ツールバー作成
            SetToolBar();
        }

        private void AppAddIn_Shutdown(object sender, EventArgs e)
        {
            //コマンド削除
            CommandManager.RemoveCommand(commandRegisterName);
        }

        /// <summary> 
        /// This method will perform the actual startup of external application components 
        /// </summary> 
        private void InternalStartup()
        {
            // The handlers must be attached before FinishInitialization raises Startup, or
            // SetToolBar would never run.
            Startup += new System.EventHandler(AppAddIn_Startup);
            Shutdown += new System.EventHandler(AppAddIn_Shutdown);
        }

        /// <summary> 
        /// ツールバーとコマンドの登録
        /// </summary> 
        public void SetToolBar()
        {
            // A null result is treated as "no toolbar yet", which builds the toolbar from scratch;
            // otherwise the first match is reused.
            ToolBar[] lstToolBar = ToolBars.FindByText(toolBarName);
            ToolBar tb;
            if (lstToolBar == null)
            {
                //ツールバー追加
                tb = ToolBars.Add(toolBarName);

                //ボタン追加
                ToolBarButtonItem buttonItem = (ToolBarButtonItem)tb.Items.Add(ToolBarItemType.Button);

                //ボタン設定
                buttonItem.DisplayStyle = ToolBarItemDisplayStyle.ImageAndText;
                buttonItem.Text = "文字";

                //プロパティ設定
                Assembly myAssembly = this.GetType().Assembly;  //自分自身のアセンブリを取得
                // The resource name is the assembly name plus ".Properties.Resources" and must
                // match the embedded resource's name.
                ResourceManager rm = new ResourceManager(myAssembly.GetName().Name + ".Properties.Resources", myAssembly); //ビルドアクションは"埋め込みリソース"
                Bitmap bmp = (Bitmap)rm.GetObject("LineTextCommandButtonImage");
                // GetHbitmap creates a GDI bitmap handle that the caller owns, which is why
                // DeleteObject follows once SetHbitmap has used it.
                IntPtr handle = bmp.GetHbitmap();
                // This opaque light grey is handed to SetHbitmap as an ARGB integer along with the
                // handle.
                Color cr = Color.FromArgb(255, 192, 192, 192);
                buttonItem.SetHbitmap(handle, cr.ToArgb());
                DeleteObject(handle);//メモリを開放
                buttonItem.ToolTipText = "選ばれている文字を書きます。";
                buttonItem.Name = buttonName1;
                buttonItem.Click += new EventHandler(button_Click); //クリック処理

                //セパレータ追加
                tb.Items.Add(ToolBarItemType.Separator);

                //ComboBox追加
                ToolBarComboBoxItem comboBoxItem = (ToolBarComboBoxItem)tb.Items.Add(ToolBarItemType.ComboBox);

                //ComboBox設定
                comboBoxItem.DropDownStyle = ComboBoxStyle.DropDown;
                // These are the starting entries; SelectedIndex 0 makes "ABC" the first text
                // shown.
                comboBoxItem.SetItems(new string[] { "ABC", "DEF", "GHI" });
                comboBoxItem.SelectedIndex = 0;
                comboBoxItem.ToolTipText = "文字列を入力するか選びます。";
                comboBoxItem.Name = comboBoxName1;
            }
            else
            {
                // For an existing toolbar only the button's Click handler is attached again; the
                // combo box is used as found.
                tb = lstToolBar[0];
                ToolBarItem[] btnList = tb.Items.Find(buttonName1);
                if (btnList.Length != 0)
                {
                    ToolBarButtonItem btn = (ToolBarButtonItem)btnList[0];
                    btn.Click += new EventHandler(button_Click); //クリック処理
                }
            }

            //コマンド登録
            Command command = CommandManager.AddCommand(commandRegisterName);
            command.Name = commandName1;

            // The command's only input is a point, and changes to it drive the drawing in
            // command_ParameterChanged.
            command.ParameterGroups.Add(ParameterItemType.Point, 0, "配置点座標");

            // Without this handler, running the command would collect a point and draw nothing.
            command.ParameterChanged += new CommandParameterChangedEventHandler(command_ParameterChanged);
        }

        public void button_Click(object sender, EventArgs e)
        {
            // Starts the registered command; the host then gathers the point and raises
            // ParameterChanged.
            CommandManager.ExecuteCommand(commandRegisterName);
            return;
        }

        /// <summary>
        /// Commandのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void command_ParameterChanged(object sender, CommandParameterChangedEventArgs e)
        {
            //パラメータ取得
            Command command = (Command)sender;
            int id = e.ParameterID;
            ParameterItem item = command.GetParameterItemByID(id);

            //点タイプの操作
            if (item.ParameterType == ParameterItemType.Point)
            {
                //入力座標取得
                PointParameterItem point = (PointParameterItem)item;
                Point2d locatePoint = point.Point;
                DrawLineText(locatePoint);
            }
            // Set after every parameter change, whether or not the item was a point.
            e.CommandState = CommandState.Normal;
        }

        /// <summary>
        /// LineTextの描く処理
        /// </summary>
        /// <param name="locatePoint">入力点</param>
        private void DrawLineText(Point2d locatePoint)
        {
            //ツールバーを取得
            ToolBar[] lstToolBar = ToolBars.FindByText(toolBarName);
            // With no toolbar there is no combo text, so nothing is drawn.
            if (lstToolBar == null)
                return;
            ToolBar tb = lstToolBar[0];

            //ComboBoxを取得
            ToolBarItem[] lstComboBoxItem = tb.Items.Find(comboBoxName1);
            if (lstComboBoxItem.Length != 0)
            {
                //文字列を取得
                ToolBarComboBoxItem comboBoxItem = (ToolBarComboBoxItem)lstComboBoxItem[0];
                // Text is the editable field, so it may hold a typed string that is not in the
                // list.
                string desStr = comboBoxItem.Text;

                //文字列があるなら、LineTextを描く
                if (desStr != "")
                {
                    // The text goes into the current drawing of whichever document is active.
                    Document doc = this.ActiveDocument;
                    RootPro.RootProCAD.Drawing drawing = doc.CurrentDrawing;
                    drawing.Shapes.AddText(desStr, locatePoint, 0);
                }

                //選択リストからマッチングする最初の行を探す
                string[] comboBoxStrings = comboBoxItem.GetItems();
                int listCount = comboBoxStrings.Length;
                int matchIndex = -1;

                // Scanning from the end leaves matchIndex at the lowest matching index; for
                // {"A","B","A"} and "A" it ends at 0.
                for (int j = listCount - 1; j >= 0; j--)//逆順に取り出し
                {
                    if (desStr == comboBoxStrings[j])
                    {
                        matchIndex = j;
                    }
                }

                //表示するリストの数を計算する。
                int arraySize = listCount;
                // With no match the list grows by one, up to 15; at 15 items the new string goes
                // in front and the last entry drops off. An empty string is not drawn but still
                // goes through this update.
                if (matchIndex < 0)
                    arraySize = Math.Min(listCount + 1, maxComboBoxListSize);

                string[] newItems = new string[arraySize];
                for (int i = 0; i < arraySize; i++)
                {
                    //マッチしない場合はその前にテキストを挿入して最大数を超えるなら最後を削除
                    if (matchIndex < 0)
                    {
                        // No match: for {"ABC","DEF","GHI"} and "XYZ" the result is
                        // {"XYZ","ABC","DEF","GHI"}.
                        if (i == 0)
                            newItems[i] = desStr;
                        else
                            newItems[i] = comboBoxStrings[i - 1];
                    }
                    else
                    {
                        //リストの最初
                        if (i == 0)
                            newItems[i] = desStr;
                        else
                        {
                            //マッチ行が０行の場合
                            if (matchIndex == 0)
                                newItems[i] = comboBoxStrings[i];
                            else
                            {
                                //ｉがマッチ行より後の場合はそのまま、以前の場合は一つ前の行を参照
                                if (i > matchIndex)
                                    newItems[i] = comboBoxStrings[i];
                                else
                                    newItems[i] = comboBoxStrings[i - 1];

                            }
                        }
                    }
                }

                //ComboBoxにリスト文字をセット
                comboBoxItem.SetItems(newItems);
                // Selects the string just used so it stays in the box for the next placement.
                comboBoxItem.SelectedIndex = 0;
            }

        }
        #endregion

        #region AddIn Members
        /// <summary> 
        /// Occurs when this external application is ready to start. 
        /// </summary> 
        public event System.EventHandler Startup;

        /// <summary> 
        /// Occurs when this external application is about to shutdown. 
        /// </summary> 
        public event System.EventHandler Shutdown;
        #endregion
        /// <summary> 
        /// Called by the RootPro RootPro-CAD when the external applicaton must create its external 
        /// components. 
        /// </summary> 
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void FinishInitialization()
        {
            // The base setup runs first, then OnStartup, then handler wiring, and only then is
            // Startup raised.
            base.FinishInitialization();
            this.OnStartup();
            this.InternalStartup();
            if ((this.Startup != null))
            {
                this.Startup(this, System.EventArgs.Empty);
			}
		}

		/// <summary> 
		/// Called by the RootPro RootPro-CAD just before this external application is about to shutdown. 
		/// </summary> 
		[System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void OnShutdown()
        {
            // Shutdown handlers, which remove the command, run before the base class's shutdown.
            if ((this.Shutdown != null))
            {
                this.Shutdown(this, System.EventArgs.Empty);
            }
            base.OnShutdown();
        }

        /// <summary> 
        /// Called by the RootPro RootPro-CAD to get the cookie for the existing external application. 
        /// </summary> 
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        protected override string PrimaryCookie
        {
            get
            {
                // This value is the same name that the AddIn attribute gives this class.
                return "AppAddIn";
            }
        }

        /// <summary> 
        /// This method will be overridden so that you will be able to perform some startup initialization of 
        /// the external component before it goes alive. The AddIn framework will call your overridded version 
        /// of this method before exercising the external component. 
        /// </summary> 
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        private void OnStartup()
        {
        }

        /// <summary> 
        /// Default Constructor 
        /// </summary> 
        public AppAddIn()
        {
        }

        //ビットマップを消す。
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}

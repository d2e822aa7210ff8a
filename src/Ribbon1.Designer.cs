using Microsoft.Office.Tools.Ribbon;

namespace CalriTix
{
    partial class Ribbon1
    {
        internal RibbonTab tab1;

        private void InitializeComponent()
        {
            this.tab1 = this.Factory.CreateRibbonTab();
            this.group1 = this.Factory.CreateRibbonGroup();
            this.button_MakePrint = this.Factory.CreateRibbonButton();
            this.button_MakeQuestion = this.Factory.CreateRibbonButton();
            this.button_PictuerInsert = this.Factory.CreateRibbonButton();
            this.button_Math30Insert = this.Factory.CreateRibbonButton();
            this.button_Help = this.Factory.CreateRibbonButton();
            this.button_Settings = this.Factory.CreateRibbonButton();
            this.button_KanriMenu = this.Factory.CreateRibbonButton();
            // 
            // tab1
            // 
            this.tab1.Groups.Add(this.group1);
            this.tab1.Label = "アドイン";
            this.tab1.Name = "tab1";
            // 
            // group1
            // 
            this.group1.DialogLauncher = this.Factory.CreateRibbonDialogLauncher();
            this.group1.Items.Add(this.button_MakePrint);
            this.group1.Items.Add(this.button_MakeQuestion);
            this.group1.Items.Add(this.button_PictuerInsert);
            this.group1.Items.Add(this.button_Math30Insert);
            this.group1.Items.Add(this.button_Help);
            this.group1.Items.Add(this.button_Settings);
            this.group1.Items.Add(this.button_KanriMenu);
            this.group1.Label = "サンプル教材DB";
            this.group1.Name = "group1";
            this.group1.DialogLauncherClick += new RibbonControlEventHandler(this.group1_DialogLauncherClick);
            // 
            // button_MakePrint
            // 
            this.button_MakePrint.Label = "プリント作成";
            this.button_MakePrint.Name = "button_MakePrint";
            this.button_MakePrint.Click += new RibbonControlEventHandler(this.button_MakePrint_Click);
            // 
            // button_MakeQuestion
            // 
            this.button_MakeQuestion.Label = "問題作成";
            this.button_MakeQuestion.Name = "button_MakeQuestion";
            this.button_MakeQuestion.Click += new RibbonControlEventHandler(this.button_MakeQuestion_Click);
            // 
            // button_PictuerInsert
            // 
            this.button_PictuerInsert.Label = "画像挿入";
            this.button_PictuerInsert.Name = "button_PictuerInsert";
            this.button_PictuerInsert.Click += new RibbonControlEventHandler(this.button_PictuerInsert_Click);
            // 
            // button_Math30Insert
            // 
            this.button_Math30Insert.Label = "数式3.0挿入";
            this.button_Math30Insert.Name = "button_Math30Insert";
            this.button_Math30Insert.Click += new RibbonControlEventHandler(this.button_Math30Insert_Click);
            // 
            // button_Help
            // 
            this.button_Help.Label = "ヘルプ";
            this.button_Help.Name = "button_Help";
            this.button_Help.Click += new RibbonControlEventHandler(this.button_Help_Click);
            // 
            // button_Settings
            // 
            this.button_Settings.Label = "設定";
            this.button_Settings.Name = "button_Settings";
            this.button_Settings.Click += new RibbonControlEventHandler(this.button_Settings_Click);
            // 
            // button_KanriMenu
            // 
            this.button_KanriMenu.Label = "管理メニュー";
            this.button_KanriMenu.Name = "button_KanriMenu";
            this.button_KanriMenu.Click += new RibbonControlEventHandler(this.button_KanriMenu_Click_1);
            // 
            // Ribbon1
            // 
            this.Tabs.Add(this.tab1);
            this.Load += new RibbonUIEventHandler(this.Ribbon1_Load);
        }
    }
}

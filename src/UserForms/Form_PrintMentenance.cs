/*
 * Shows the prints stored as 収録データ for the current subject and opens one in Word for updating.
 * Load fills the format and name-field combo boxes, binds the print list and shows its first row.
 * Each row entered then reloads the details and the question IDs through PrintDisp. Every query
 * runs through GetTable on its own connection. The public getters expose the edited values to
 * other code through Globals.ThisAddIn.formPrintMnt.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    // プリントメンテナンス：収録プリントの一覧、選択したプリントの内容、開く（UserControl_UpdatePrint を付けて Word で開く）
    public partial class Form_PrintMentenance : Form
    {
        private string strKyokaID;   //教科コード

        public Form_PrintMentenance()
        {
            InitializeComponent();
            // Constructing another instance replaces this registration, so formPrintMnt points at
            // the newest form.
            Globals.ThisAddIn.formPrintMnt = this;
        }

        private void Form_PrintMentenance_Load(object sender, EventArgs e)
        {
            // Must run before the first GetTable call, because GetTable builds its connection
            // string from strKyokaID.
            strKyokaID = ClsDB.GetKyokaID();
            this.Text = "プリントメンテナンス（" + ClsDB.GetKyoka() + "）";

            //書式・名前欄の選択肢
            foreach (DataRow row in GetTable("SELECT title FROM p_templates ORDER BY id").Rows)
            {
                comboBoxTemplate.Items.Add(row["title"].ToString());
            }
            foreach (DataRow row in GetTable("SELECT title FROM p_names ORDER BY id").Rows)
            {
                comboBoxNameQ.Items.Add(row["title"].ToString());
                comboBoxNameA.Items.Add(row["title"].ToString());
                comboBoxNameC.Items.Add(row["title"].ToString());
            }

            //収録プリント一覧
            dataGridView1.DataSource = GetTable("SELECT id, title, category_code, modified FROM prints WHERE my_flg = @MYFLG ORDER BY id",
                                            new SqlCeParameter("@MYFLG", "収録データ"));
            // Columns are addressed by index, which follows the SELECT order id, title,
            // category_code, modified; reordering the query moves the headers.
            dataGridView1.Columns[0].HeaderText = "ID";
            dataGridView1.Columns[1].HeaderText = "プリントタイトル";
            dataGridView1.Columns[1].Width = 200;
            dataGridView1.Columns[2].HeaderText = "カテゴリ";
            dataGridView1.Columns[3].HeaderText = "更新日";
            if (dataGridView1.Rows.Count > 0)
            {
                PrintDisp(dataGridView1.Rows[0].Cells["id"].Value.ToString());
            }
        }

        private void dataGridView1_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowEnter fires for clicks and keyboard moves alike; the id cell holds the key that
            // PrintDisp queries by.
            PrintDisp(dataGridView1.Rows[e.RowIndex].Cells["id"].Value.ToString());
        }

        //選択したプリントの表示
        private void PrintDisp(string printID)
        {
            // The left outer joins keep the print even when a template or name-field ID has no
            // match; the missing titles come back as DBNull, which ToString turns into empty text.
            DataTable tbl = GetTable(@"SELECT p.id, p.title, p.category_code, p.filename, t.title AS template, q.title AS name_q, a.title AS name_a, c.title AS name_c
                FROM prints p LEFT OUTER JOIN p_templates t ON p.template_id = t.id LEFT OUTER JOIN p_names q ON p.name_id = q.id
                LEFT OUTER JOIN p_names a ON p.name_ans_id = a.id LEFT OUTER JOIN p_names c ON p.name_col_id = c.id WHERE p.id = @ID",
                                    new SqlCeParameter("@ID", printID));
            // An unknown ID, or a failed query that returned an empty table, leaves the previous
            // print's values on screen.
            if (tbl.Rows.Count == 0) return;
            DataRow row = tbl.Rows[0];
            textBoxID.Text = row["id"].ToString();
            textBoxTitle.Text = row["title"].ToString();
            textBoxCategoryCode.Text = row["category_code"].ToString();
            textBoxFilename.Text = row["filename"].ToString();
            comboBoxTemplate.Text = row["template"].ToString();
            comboBoxNameQ.Text = row["name_q"].ToString();
            comboBoxNameA.Text = row["name_a"].ToString();
            comboBoxNameC.Text = row["name_c"].ToString();
            // The rebuild flag is reset for each print, so a choice made for one print does not
            // carry over to the next.
            checkBoxMakeAgain.Checked = false;

            //プリント内問題一覧
            dataGridView2.Rows.Clear();
            foreach (DataRow r in GetTable("SELECT question_id FROM print_list WHERE print_id = @ID ORDER BY sort_no",
                                        new SqlCeParameter("@ID", printID)).Rows)
            {
                dataGridView2.Rows.Add(r["question_id"].ToString());
            }
        }

        /// <summary>
        /// Runs one SELECT with the given parameters on a fresh connection and returns the filled
        /// table. On a SqlCeException, it shows the message and returns an empty table with no
        /// columns, so callers see zero rows instead of an exception.
        /// </summary>
        private DataTable GetTable(string strSQL, params SqlCeParameter[] lstParam)
        {
            DataSet objDataSet = new DataSet("PrintData");
            using (SqlCeConnection connection = new SqlCeConnection(ClsDB.GetConnectStringKyoka(strKyokaID)))
            {
                try
                {
                    connection.Open();
                    SqlCeDataAdapter objDataAdapter = new SqlCeDataAdapter(strSQL, connection);
                    objDataAdapter.SelectCommand.Parameters.AddRange(lstParam);
                    objDataAdapter.Fill(objDataSet, "Grid");
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return new DataTable();
                }
                finally
                {
                    connection.Close();
                }
            }
            return objDataSet.Tables["Grid"];
        }

        //プリントを開く（更新ペイン付き）
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            string printID = textBoxID.Text;
            if (printID.Length == 0) return;

            // Prints sit in subfolders named from the ID's third character plus 000; for example,
            // ID AB1234 gives ...\1000\AB1234.docx. The ID must have at least three characters.
            object filename = ClsDB.GetPathName(strKyokaID, "print", false) + "\\" + printID.Substring(2, 1) + "000\\" + printID + ".docx";
            object MISSING = Type.Missing;
            object FALSE = false;
            // FALSE fills the twelfth argument, Visible; the other optional arguments keep Word's
            // defaults.
            Microsoft.Office.Interop.Word.Document doc = Globals.ThisAddIn.Application.Documents.Open(ref filename, ref MISSING, ref MISSING, ref MISSING,
                ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref FALSE, ref MISSING,
                ref MISSING, ref MISSING, ref MISSING);
            doc.Activate();

            //ペイン名はドキュメント名（拡張子なし）：閉じる時に DeleteCustomPanes が照合する
            UserControl_UpdatePrint updatePrint = new UserControl_UpdatePrint();
            updatePrint.SetID(printID);
            updatePrint.SetTitle(textBoxTitle.Text);
            updatePrint.SetPanelName(printID);
            Microsoft.Office.Tools.CustomTaskPane pane = Globals.ThisAddIn.CustomTaskPanes.Add(updatePrint, printID);
            pane.Visible = true;
        }

        /// <summary>
        /// The getters return whatever the controls show now, including edits made after PrintDisp
        /// filled them.
        /// </summary>
        public bool GetMakeAgainF() { return checkBoxMakeAgain.Checked; }
        public string GetFileName() { return textBoxFilename.Text; }
        public string GetTemplate() { return comboBoxTemplate.Text; }
        public string GetCategoryCode() { return textBoxCategoryCode.Text; }
        public string GetName_Q() { return comboBoxNameQ.Text; }
        public string GetName_A() { return comboBoxNameA.Text; }
        public string GetName_C() { return comboBoxNameC.Text; }
        public DataGridView GetDataGrid() { return dataGridView2; }
    }
}

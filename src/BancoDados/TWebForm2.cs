/*
 * Serves a web page that lists departments in a tick-box list and a drop-down, and on request
 * shows the employees of the ticked departments in two grids with a count. OnInit wires the button
 * and load handlers. On the first request Page_Load reads the Department table into both lists;
 * postbacks do not reload them. The search button builds a parameterized IN query from the ticked
 * items, loads the rows into one table and binds that table to both grids. The clear and
 * select-all buttons tick or untick every item through ChecarDepartamentos.
 */
namespace BancoDados
{
    using System;
    using System.Drawing;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.Text;
    using System.Data;
    using System.Runtime.CompilerServices;
    using FirebirdSql.Data.FirebirdClient;
    using System.Web.Configuration;

    using System.Runtime.InteropServices;
    using Borland.Delphi;
    using Borland.Vcl.Design;

    using global::Borland.Vcl;
    using global::Borland.Vcl.Units;

    using BancoDados.Units;

    /// <summary>
    /// Page class for the form; the protected control fields below must already hold their controls
    /// when InitializeComponent subscribes to their events.
    /// </summary>
    [TUnitName("BancoDados")]
    public class TWebForm2 : Page
    {
        /// <summary>
        /// Class-reference type for the form: CreateInstance builds a new TWebForm2, and the static
        /// constructor keeps one shared reference in ClassInstance, then forces TWebForm2's own
        /// static constructor to run.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public new class TWebForm2ClassRef : TClass
        {
            public new virtual object CreateInstance()
            {
                var Result = new TWebForm2();
                return Result;
            }
            public static TWebForm2.TWebForm2ClassRef ClassInstance;
            public TWebForm2ClassRef()
            {
                // Records which type this reference stands for, as a runtime type handle.
                FInstanceTypeHandle = typeof(global::BancoDados.TWebForm2).TypeHandle;
            }
            static TWebForm2ClassRef()
            {
                ClassInstance = new TWebForm2ClassRef();
                RuntimeHelpers.RunClassConstructor(typeof(global::BancoDados.TWebForm2).TypeHandle);
            }
        }
        protected DropDownList DropDepartamento;
        protected Button btnPesquisar;
        protected Label lblDepartamento;
        protected DataGrid gridEmployee;
        protected CheckBoxList cblDepartamentos;
        protected Button btnLimpa;
        protected Button btnSelecionarTodos;
        protected DataGrid gridEmployee2;
        /// <summary>
        /// Called from OnInit, before base.OnInit, so every handler is attached before the page
        /// raises Load or any postback click event.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLimpa.Click += new EventHandler(this.btnLimpa_Click);
            this.btnSelecionarTodos.Click += new EventHandler(this.btnSelecionarTodos_Click);
            this.btnPesquisar.Click += new EventHandler(this.btnPesquisar_Click);
            this.gridEmployee.SelectedIndexChanged += new EventHandler(this.gridEmployee_SelectedIndexChanged);
            this.Load += new EventHandler(this.Page_Load);
        }
        private void btnPesquisar_Click(object sender, EventArgs e)
        {
            StringBuilder Sql2;
            var Connection1 = new FbConnection();
            var DataAdapter1 = new FbDataAdapter();
            var Command1 = new FbCommand();
            Connection1.ConnectionString = WebConfigurationManager.ConnectionStrings["Employee"].ConnectionString;
            Connection1.Open();
            DataAdapter1.SelectCommand = Command1;
            DataAdapter1.SelectCommand.Connection = Connection1;
            FbDataReader DataReader1;
            StringBuilder sql = new StringBuilder();
            sql.Append("Select Emp_No, First_Name, Last_Name from Employee ");
            Sql2 = new StringBuilder();
            Sql2.Append(" where Dept_no in (");
            // Parameter names take the item's index, so they are unique within one query; ticking
            // items 0 and 2 gives "(@dept0,@dept2," before the closing bracket is appended.
            for (var I = 0; I < cblDepartamentos.Items.Count; I++)
            {
                if (cblDepartamentos.Items[I].Selected)
                {
                    string cod_departamento = cblDepartamentos.Items[I].Value;
                    string cod_departamento_s = "@dept" + System.Convert.ToString(I);
                    Command1.Parameters.Add(cod_departamento_s, cod_departamento);
                    Sql2.Append(cod_departamento_s + ",");
                }
            }
            Sql2.Append(')');
            // Drops the comma after the last parameter: "(@dept0,@dept2,)" becomes
            // "(@dept0,@dept2)". With nothing ticked there is no comma, and the text stays "()".
            Sql2 = Sql2.Replace(",)", ")");
            // With nothing ticked the list would be empty, which Firebird refuses; "(NULL)" matches
            // no department, so the search shows no employees.
            Sql2 = Sql2.Replace("()", "(NULL)");
            sql.Append(Sql2);
            Command1.CommandText = sql.ToString();
            // The finally block closes the connection, and with it the reader, when the query or a
            // binding throws.
            try
            {
                DataReader1 = Command1.ExecuteReader();
                // The rows are loaded once into a table, so both grids get every row.
                var Employees1 = new DataTable();
                Employees1.Load(DataReader1);
                gridEmployee.Visible = true;
                gridEmployee2.Visible = true;
                lblDepartamento.Visible = true;
                gridEmployee.DataSource = Employees1;
                gridEmployee2.DataSource = Employees1;
                gridEmployee2.DataBind();
                gridEmployee.DataBind();
                // The count is read from gridEmployee after DataBind, so it is the number of items
                // that grid holds, e.g. "Existem 3 funcionários." for three rows.
                lblDepartamento.Text = string.Concat("Existem ", System.Convert.ToString(gridEmployee.Items.Count), " funcionários.");
                DataReader1.Close();
            }
            finally
            {
                Connection1.Close();
            }
        }
        private void btnLimpa_Click(object sender, EventArgs e)
        {
            ChecarDepartamentos(false);
        }
        private void btnSelecionarTodos_Click(object sender, EventArgs e)
        {
            ChecarDepartamentos(true);
        }
        private void gridEmployee_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Fills both department lists on the first request only.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                var Connection1 = new FbConnection();
                var DataAdapter1 = new FbDataAdapter();
                var Command1 = new FbCommand();
                Connection1.ConnectionString = WebConfigurationManager.ConnectionStrings["Employee"].ConnectionString;
                Connection1.Open();
                DataAdapter1.SelectCommand = Command1;
                DataAdapter1.SelectCommand.Connection = Connection1;
                DataAdapter1.SelectCommand.CommandText = "Select * from Department order by Department";
                var DataSet1 = new DataSet();
                // The adapter fills a table named Departamentos; the lists are bound to the
                // DataSet with no DataMember, so they use that single table.
                DataAdapter1.Fill(DataSet1, "Departamentos");
                try
                {
                    // Shows the department name and carries its Dept_No as the item value, which
                    // btnPesquisar_Click sends as a query parameter.
                    cblDepartamentos.DataTextField = "Department";
                    cblDepartamentos.DataValueField = "Dept_No";
                    cblDepartamentos.DataSource = DataSet1;
                    cblDepartamentos.DataBind();
                    DropDepartamento.Items.Clear();
                    DropDepartamento.DataTextField = "Department";
                    DropDepartamento.DataValueField = "Dept_No";
                    DropDepartamento.DataSource = DataSet1;
                    DropDepartamento.DataBind();
                }
                finally
                {
                    Connection1.Close();
                }
            }
        }
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Sets Selected on every item to AChecar. With false it also hides gridEmployee and the
        /// count label; gridEmployee2 keeps its current state.
        /// </summary>
        public void ChecarDepartamentos(bool AChecar)
        {
            for (var I = 0; I < cblDepartamentos.Items.Count; I++)
            {
                cblDepartamentos.Items[I].Selected = AChecar;
            }
            if (!AChecar)
            {
                gridEmployee.Visible = false;
                lblDepartamento.Visible = false;
            }
        }

        /// <summary>
        /// Forces the class constructor of BancoDados.Units.BancoDados to run before this form's
        /// type is first used.
        /// </summary>
        static TWebForm2()
        {
            RuntimeHelpers.RunClassConstructor(typeof(global::BancoDados.Units.BancoDados).TypeHandle);
        }
        public TWebForm2()
        {
        }
    }
}

/*
 * Drives WebForm2.aspx over HTTP and checks the HTML it returns against direct queries of the
 * database. Page state is scraped with regular expressions: check boxes, grid rows and hidden
 * fields. PostBack builds each form post from the previous response, so every test starts with a
 * GET and chains posts on its result. Query reads the connection string named Employee from the
 * Web.config beside the test assembly.
 */
namespace BancoDados.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using FirebirdSql.Data.FirebirdClient;
    using Xunit;

    /// <summary>
    /// Jobs 1 to 4: WebForm2.aspx as served by start.sh, used over HTTP as a browser uses it, and
    /// compared with the EMPLOYEE database that Web.config names.
    /// </summary>
    public class WebForm2Tests
    {
        /// <summary>
        /// The server port comes from the PORT variable and falls back to 8080.
        /// </summary>
        private static readonly string Url = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080") + "/WebForm2.aspx";
        private readonly HttpClient FClient = new HttpClient();

        /// <summary>
        /// The check boxes of cblDepartamentos: post name, value, text and whether it is ticked.
        /// </summary>
        private static List<string[]> CheckBoxes(string APage)
        {
            // The pattern relies on the attribute order type, name, optional checked, value, then
            // the label. Each box becomes [post name, value, decoded label text, checked marker].
            // The marker is " checked=\"checked\"" when the box is ticked and an empty string
            // otherwise.
            var Result = Regex.Matches(APage, "type=\"checkbox\" name=\"([^\"]*)\"( checked=\"checked\")? value=\"([^\"]*)\" /><label[^>]*>([^<]*)<")
                .Cast<Match>().Select(M => new[] { M.Groups[1].Value, M.Groups[3].Value, WebUtility.HtmlDecode(M.Groups[4].Value), M.Groups[2].Value }).ToList();
            return Result;
        }

        /// <summary>
        /// The EMP_NO column of a grid's rows, or null when the grid is not shown.
        /// </summary>
        private static List<string> GridEmployees(string APage, string AId)
        {
            var Grid = Regex.Match(APage, "id=\"" + AId + "\"[^>]*>(.*?)</table>", RegexOptions.Singleline);
            // The lazy match with Singleline stops at the first closing table tag after the id.
            // Skip(1) leaves out the first matched row. A grid shown with no rows gives an empty
            // list, while a grid that is absent gives null, and the tests rely on that difference.
            var Result = Grid.Success ? Regex.Matches(Grid.Groups[1].Value, "<tr>\\s*<td>([^<]*)</td>").Cast<Match>().Skip(1).Select(M => M.Groups[1].Value).ToList() : null;
            return Result;
        }

        private static List<string[]> Query(string ASql, params string[] AValues)
        {
            // First throws when Web.config has no add element named Employee.
            var Settings = XDocument.Load(AppDomain.CurrentDomain.BaseDirectory + "/Web.config").Descendants("add").First(E => (string)E.Attribute("name") == "Employee");
            var Result = new List<string[]>();
            using (var Connection = new FbConnection((string)Settings.Attribute("connectionString")))
            using (var Command = new FbCommand(ASql, Connection))
            {
                Connection.Open();
                for (var I = 0; I < AValues.Length; I++)
                    Command.Parameters.Add("@p" + I, AValues[I]);
                using (var Reader = Command.ExecuteReader())
                    while (Reader.Read())
                        Result.Add(Enumerable.Range(0, Reader.FieldCount).Select(I => Reader.GetValue(I).ToString()).ToArray());
            }
            return Result;
        }

        /// <summary>
        /// Posts the page back as a browser does: its hidden fields, the ticked boxes and the clicked button.
        /// </summary>
        private string PostBack(string APage, string AButton, params string[] ATickedValues)
        {
            // Hidden field values are HTML-decoded because the page encodes them in attributes.
            // Only ticked boxes are sent, as name=value, so unticked boxes are simply absent. The
            // clicked button is sent with its name as its value.
            var Fields = Regex.Matches(APage, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .Select(M => new KeyValuePair<string, string>(M.Groups[1].Value, WebUtility.HtmlDecode(M.Groups[2].Value)))
                .Concat(CheckBoxes(APage).Where(Box => ATickedValues.Contains(Box[1])).Select(Box => new KeyValuePair<string, string>(Box[0], Box[1])))
                .Concat(new[] { new KeyValuePair<string, string>(AButton, AButton) });
            var Response = FClient.PostAsync(Url, new FormUrlEncodedContent(Fields)).Result;
            // Any status other than 200 fails the test before the body is read.
            Assert.Equal(HttpStatusCode.OK, Response.StatusCode);
            var Result = Response.Content.ReadAsStringAsync().Result;
            return Result;
        }

        private static string[] Ticked(string APage)
        {
            var Result = CheckBoxes(APage).Where(Box => Box[3] != "").Select(Box => Box[1]).ToArray();
            return Result;
        }

        [Fact]
        public void FirstVisitListsEveryDepartmentInBothLists()
        {
            var Page = FClient.GetStringAsync(Url).Result;
            // Departments are sorted by name and formatted as "DEPT_NO=DEPARTMENT". The check
            // boxes and the options must match this list in count, order and text, and there must
            // be exactly 21 of them.
            var Departments = Query("select DEPT_NO, DEPARTMENT from DEPARTMENT order by DEPARTMENT").Select(Row => Row[0] + "=" + Row[1]).ToList();
            Assert.Equal(21, Departments.Count);
            Assert.Equal(Departments, CheckBoxes(Page).Select(Box => Box[1] + "=" + Box[2]));
            var Options = Regex.Matches(Page, "<option value=\"([^\"]*)\">([^<]*)</option>").Cast<Match>();
            Assert.Equal(Departments, Options.Select(M => M.Groups[1].Value + "=" + WebUtility.HtmlDecode(M.Groups[2].Value)));
        }

        [Fact]
        public void PesquisarShowsTheEmployeesOfTheTickedDepartments()
        {
            var Page = PostBack(FClient.GetStringAsync(Url).Result, "btnPesquisar", "600", "900");
            var Employees = Query("select EMP_NO from EMPLOYEE where DEPT_NO in (@p0, @p1) order by EMP_NO", "600", "900").Select(Row => Row[0]).ToList();
            Assert.NotEmpty(Employees);
            // The grid's order is not checked. Its rows are sorted numerically with int.Parse so
            // they line up with the query's EMP_NO order.
            Assert.Equal(Employees, GridEmployees(Page, "gridEmployee").OrderBy(int.Parse));
            Assert.Equal(Employees, GridEmployees(Page, "gridEmployee2").OrderBy(int.Parse));
            Assert.Contains("<span id=\"lblDepartamento\">Existem " + Employees.Count + " funcionários.</span>", Page);
            // The ticks posted with the search must come back ticked, and all 21 boxes must stay
            // listed.
            Assert.Equal(new[] { "600", "900" }, Ticked(Page));
            Assert.Equal(21, CheckBoxes(Page).Count);
            // A search with nothing ticked still shows the grid, but with no rows, and the label
            // reports a count of 0.
            var Nothing = PostBack(Page, "btnPesquisar");
            Assert.Empty(GridEmployees(Nothing, "gridEmployee"));
            Assert.Contains("<span id=\"lblDepartamento\">Existem 0 funcionários.</span>", Nothing);
        }

        [Fact]
        public void SelecionarTodosTicksEveryDepartment()
        {
            var Page = PostBack(FClient.GetStringAsync(Url).Result, "btnSelecionarTodos");
            // Every box must come back ticked, in list order.
            Assert.Equal(CheckBoxes(Page).Select(Box => Box[1]), Ticked(Page));
            Assert.Equal(21, Ticked(Page).Length);
        }

        [Fact]
        public void LimparClearsTheTicksAndHidesTheFirstGridAndTheLabel()
        {
            var Searched = PostBack(FClient.GetStringAsync(Url).Result, "btnPesquisar", "600", "900");
            // The boxes are still ticked in this post, yet none may be ticked in the response. The
            // first grid and the label must be absent altogether, not just empty, while the second
            // grid stays.
            var Page = PostBack(Searched, "btnLimpa", "600", "900");
            Assert.Empty(Ticked(Page));
            Assert.Null(GridEmployees(Page, "gridEmployee"));
            Assert.DoesNotContain("lblDepartamento", Page);
            Assert.NotNull(GridEmployees(Page, "gridEmployee2"));
        }
    }
}

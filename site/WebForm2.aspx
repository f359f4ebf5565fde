<%@ Page language="c#" AutoEventWireup="false" Inherits="BancoDados.TWebForm2" %>
<!DOCTYPE html>
<html>
<head><title>Funcionários</title></head>
<body>
    <form runat="server">
        <asp:DropDownList id="DropDepartamento" runat="server" />
        <asp:CheckBoxList id="cblDepartamentos" runat="server" />
        <asp:Button id="btnSelecionarTodos" runat="server" Text="Selecionar todos" />
        <asp:Button id="btnLimpa" runat="server" Text="Limpar" />
        <asp:Button id="btnPesquisar" runat="server" Text="Pesquisar" />
        <asp:Label id="lblDepartamento" runat="server" Visible="false" />
        <asp:DataGrid id="gridEmployee" runat="server" Visible="false" />
        <asp:DataGrid id="gridEmployee2" runat="server" Visible="false" />
    </form>
</body>
</html>

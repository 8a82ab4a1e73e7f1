<%@ Page Language="C#" %>
<%-- 单间对象的计划调整：与 fjhb2.aspx 同为 fjhb2 类、同一视图，转给它显示 --%>
<script runat="server">void Page_Load(object sender, EventArgs e) { Server.Transfer("fjhb2.aspx"); }</script>

public partial class dyhgl
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl JS_div;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl error;
    protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
}

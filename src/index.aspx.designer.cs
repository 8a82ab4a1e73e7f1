public partial class index
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl JS_div;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Divframe;
}

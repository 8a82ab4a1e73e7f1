public partial class zreg2
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl JS_div;
}

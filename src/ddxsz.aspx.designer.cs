public partial class ddxsz
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl JS_div;
}

public partial class zrepass1
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl JS_div;
}

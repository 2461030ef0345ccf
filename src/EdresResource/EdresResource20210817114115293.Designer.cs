namespace Velneto.LorsaTix.EdresResource {
    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class EdresResource20210817114115293 {
    }
}

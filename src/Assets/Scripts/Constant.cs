/// <summary>
/// Exposes one static layer-name string, shan, read as Constant.shan wherever layer masks are
/// built.
/// </summary>
public class Constant {
    public static string shan = "shan";
}

/// <summary>
/// Declares an empty public class with no fields or methods.
/// </summary>
public class M4DataDefine {

}

/// <summary>
/// Declares an empty public class with no fields, methods or base type.
/// </summary>
public class ProcessQ
{

}

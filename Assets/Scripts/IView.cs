/// <summary>
/// Marks a view that shows a list of elements (ListView).
/// </summary>
public interface IView
{
}

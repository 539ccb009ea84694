/*
 * Declares an empty public class with no members or behavior.
 */
namespace Model.Tools
{
  public class AssemblyInitializer
  {
  }
}

/*
 * Declares an abstract base class that only subclasses can construct.
 */
namespace NBidi
{
  public abstract class UnicodeCharacterDataResolver
  {
    #region Construction and Destruction
    protected UnicodeCharacterDataResolver()
    {
    }
    #endregion // Construction and Destruction
  }
}

/*
 * Combinable flags for collection access, where UpdatedContent is 6 and so includes
 * ModifyExistingContent.
 */
using System;

namespace Shell.PCL.Properties
{
  [Flags]
  public enum CollectionAccessType
  {
    None = 0,
    Read = 1,
    ModifyExistingContent = 2,
    UpdatedContent = ModifyExistingContent | 4,
  }
}

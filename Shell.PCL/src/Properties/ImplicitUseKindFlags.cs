/*
 * Combinable flags where Default is 7, which combines Access, Assign and fixed-constructor
 * instantiation.
 */
using System;

namespace Shell.PCL.Properties
{
  [Flags]
  public enum ImplicitUseKindFlags
  {
    Default = 7,
    Access = 1,
    Assign = 2,
    InstantiatedWithFixedConstructorSignature = 4,
    InstantiatedNoFixedConstructorSignature = 8,
  }
}

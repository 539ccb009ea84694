/*
 * Combinable target flags where Default equals Itself (1) and WithMembers combines both bits (3).
 */
using System;

namespace Shell.PCL.Properties
{
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    Default = Itself, // 0x00000001
    Itself = 1,
    Members = 2,
    WithMembers = Members | Itself, // 0x00000003
  }
}

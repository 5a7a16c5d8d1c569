/*
 * Holds a single static debug flag that starts false.
 */
using UnityEngine;

namespace BelraVex
{
  public class UEEntityDebugParam
  {  
    public static bool msDebugAABBBox = false;
  }
}

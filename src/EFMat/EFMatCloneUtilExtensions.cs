/*
 * Extension method that forwards ShallowClone to the cached-delegate generic class.
 */
using UnityEngine;

namespace EFMat
{
public static class EFMatCloneUtil
{

public static T ShallowClone<T>(this T obj)
{
  return EFMatCloneUtil<T>.ShallowClone(obj);
}

}
}

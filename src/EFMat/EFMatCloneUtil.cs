/*
 * Makes field-by-field copies of any T by binding its MemberwiseClone method, found once per type,
 * to a cached delegate.
 */
using System;
using System.Reflection;

namespace EFMat
{

public static class EFMatCloneUtil<T>
{
  private static readonly Func<T, object> clone;

  static EFMatCloneUtil()
  {
    var cloneMethodInfo = typeof(T).GetMethod("MemberwiseClone",
      BindingFlags.NonPublic | BindingFlags.Instance);

    clone = (Func<T, object>) cloneMethodInfo.
      CreateDelegate(typeof(Func<T, object>));
  }

  public static T ShallowClone(T obj)
  {
    return (T) clone(obj);
  }
}
}

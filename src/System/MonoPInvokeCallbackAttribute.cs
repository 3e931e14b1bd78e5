/*
 * Declares an attribute named MonoPInvokeCallback in System; its constructor takes a Type and
 * stores nothing.
 */
namespace System {
  public sealed class MonoPInvokeCallbackAttribute : Attribute {
    public MonoPInvokeCallbackAttribute (Type type) {
    }
  }
}

/*
 * Binding contract: a refresh hook for context changes plus the paths used to find contexts.
 */
using System.Collections.Generic;

namespace EZData
{
    public interface IBinding
    {
        //当Context发生变化时，重新设置Binding的值
        void OnContextChange();

        //IBinding对象所引用的Path列表，通过这些Path在Resolution中查找到对应的Context对象
        IList<string> ReferencedPaths { get; }
    }
}

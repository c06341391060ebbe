namespace EZData
{
    //清除所有子节点的时候调用
    public delegate void ItemsClearDelegate();
}

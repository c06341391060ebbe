namespace EZData
{
    //列表的选中项发生变化之后调用
    public delegate void SelectionChangeDelegate();
}

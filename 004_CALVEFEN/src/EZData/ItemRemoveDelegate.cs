namespace EZData
{
    //列表中的一个ItemContext被移除后调用
    public delegate void ItemRemoveDelegate(int position);
}

namespace EZData
{
    //列表中的一个ItemContext的位置被修改后调用
    public delegate void ItemsReorderDelegate(int oldPosition, int newPosition);
}

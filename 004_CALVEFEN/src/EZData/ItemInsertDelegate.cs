namespace EZData
{
    //一个位置插入一个ItemContext之后调用
    public delegate void ItemInsertDelegate(int position, Context insertedItem);
}

namespace EZData
{
    //属性值发生变化之后调用
    public delegate void NotifyPropertyChanged();
}

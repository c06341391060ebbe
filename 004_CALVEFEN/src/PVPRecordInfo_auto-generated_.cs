/*
 * Holds a record row's bindable state: name, win flag, level, time text, message, reward,
 * visibility and the Gated flag. Each value sits behind a readonly Property with a plain accessor
 * that reads and writes through it.
 */
using UnityEngine;
using EZData;

public partial class PVPRecordInfo : Context
{
    /// <summary>
    /// Plain field, not bindable; TakeReward sends it to name the record whose reward is claimed,
    /// and Reset sets it to 0.
    /// </summary>
    public int messageID;
    
    private readonly Property<string> _privateNameProperty = new Property<string>();
    
    /// <summary>
    /// Gated false means the reward can still be taken; TakeReward sets it true after crediting,
    /// and Reset sets it true as well.
    /// </summary>
    private readonly Property<bool> _privateGatedProperty = new Property<bool>();
    
    private readonly Property<bool> _privateWinProperty = new Property<bool>();
    
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    
    private readonly Property<string> _privateTimeProperty = new Property<string>();
    
    /// <summary>
    /// Message is the text View passes to the menu; Reset sets it to "Nothing", not to an empty
    /// string.
    /// </summary>
    private readonly Property<string> _privateMessageProperty = new Property<string>();
    
    /// <summary>
    /// Reward is an int added straight to the profile's Money and also sent in the money-gain
    /// message.
    /// </summary>
    private readonly Property<int> _privateRewardProperty = new Property<int>();
    
    /// <summary>
    /// Created with false, and Reset also sets false, so rows stay hidden until they are filled.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>(false);
    
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }
    
    public Property<bool> GatedProperty
    {
        get { return _privateGatedProperty; }
    }
    
    public bool Gated
    {
        get { return GatedProperty.GetValue(); }
        set { GatedProperty.SetValue(value); }
    }
    
    public Property<bool> WinProperty
    {
        get { return _privateWinProperty; }
    }
    
    public bool Win
    {
        get { return WinProperty.GetValue(); }
        set { WinProperty.SetValue(value); }
    }
    
    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    
    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }
    
    public Property<string> TimeProperty
    {
        get { return _privateTimeProperty; }
    }
    
    public string Time
    {
        get { return TimeProperty.GetValue(); }
        set { TimeProperty.SetValue(value); }
    }
    
    public Property<string> MessageProperty
    {
        get { return _privateMessageProperty; }
    }
    
    public string Message
    {
        get { return MessageProperty.GetValue(); }
        set { MessageProperty.SetValue(value); }
    }
    
    public Property<int> RewardProperty
    {
        get { return _privateRewardProperty; }
    }
    
    public int Reward
    {
        get { return RewardProperty.GetValue(); }
        set { RewardProperty.SetValue(value); }
    }
    
    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }
    
    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }
}

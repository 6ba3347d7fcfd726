namespace MysticLightLibrary.Interface
{
    /// <summary>
    /// 现在LED的主机控制类型
    /// </summary>
    public enum LEDControlSourceType
    {
        /// <summary>
        /// 当前无法控制
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 动态控制灯效,联动中配置页面
        /// </summary>
        DynamicLighting = 1,
        /// <summary>
        /// 经典RGB灯效
        /// </summary>
        MysticLight = 2,
        /// <summary>
        /// 灯光流动效果
        /// </summary>
        AuroraMode = 3,
        /// <summary>
        /// 灯光音乐律动
        /// </summary>
        Reserved = 4,
    }
}

// 设备档次: true 高配, false 低配 (Playing_Low, low_main)
public static class SysInfoManager
{
    public static bool SysLevelHigh = true;
}

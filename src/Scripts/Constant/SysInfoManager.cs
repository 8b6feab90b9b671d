public static class SysInfoManager
{
    public static bool SysLevelHigh = true;//设备档次: true 高配, false 低配
}

using System.Collections.Generic;

namespace MonitorControlLibrary.Helper
{
    public class BlackListManager
    {
        //***********************black list**************************
        private static List<string> blackList = new List<string>()
        {
            //steam black list
            "steam.exe",
            "steamwebhelper.exe",
            "steamcmd.exe",
            "steamerrorreporter.exe",
            "steamerrorreporter64.exe",
            "steamservice.exe",
            "GameOverlayUI.exe",
            //garena black list
            "garenamessenger.exe",
            "bbtalk.exe",
            "garenatalkloader.exe",
            "garenatalkoverlay.exe",
            //uplay
            "uplay.exe",
            "ubisoftgamelauncher.exe",
            "uplaywebcore.exe",
            //battle.net
            "Battle.net.exe",
            "Agent.exe",
            "Battle.net Helper.exe",
            "CrashMailer_64.exe",
            "sonarhost.exe",
            "BethesdaNetLauncher.exe",
            "WargamingGameUpdater.exe",
            "GlyphCrashHandler.exe",
            //origin
            "OriginWebHelperService.exe",
            //netease game
            "sndaloginguard.exe",
            "gamepanel.exe",
		        "GamingOSD.exe"
        };
        //***********************************************************
        public static bool CheckAppNameInList(string name)
        {
            foreach (string s in blackList)
            {
                if (name.ToLowerInvariant().IndexOf(s.ToLowerInvariant()) >= 0)
                    return true;
            }
            return false;
        }
    }
}

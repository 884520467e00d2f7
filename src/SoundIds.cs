using UnityEngine;

public  enum SoundIds {
    Ui_click = 0, //按钮类的
    Ui_open,   //弹出界面
    Ui_close,  //弹回界面
    Game_strat, //比赛3,2,1,GO！ 
    Game_dribble,//运球拍打的声音
    Game_cheer,//人群欢呼声
    Game_humming,//比赛进行的时候人群背景声
    Game_dunk,//扣篮成功声音
    Game_win,//玩家获胜后的鼓掌声
    Game_lose,//玩家失败后人群背景声
    Game_timeOut,//比赛计时器时间耗尽时的哨声
    Bgm_ui,//通用界面背景音乐
    Bgm_game,//比赛界面背景音乐
    Game_bump,  //碰撞
    Bgm_gameover,//比赛结束背景音乐
    dunkCheer,  //扣篮欢呼
    jeerNew,    //1.5秒之后好了 欢呼声

}

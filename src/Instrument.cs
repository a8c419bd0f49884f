/*
 * A static table of 145 instrument labels, each an abbreviated English name followed by a Chinese
 * name, all reached through Instrument.Instruments without needing an instance of the component.
 * The Start and Update hooks are empty, so the component does nothing at run time. A label's
 * position in the array serves as its instrument number. The first 128 entries follow the General
 * MIDI program order, and the entries after them add Chinese traditional instruments.
 */
using UnityEngine;
using UnityEngine.UI;

public class Instrument : MonoBehaviour
{
    /// <summary>
    /// Empty. Unity creates MonoBehaviour instances itself, for example through AddComponent or
    /// scene loading, so any setup logic belongs in Awake or Start rather than in this constructor.
    /// </summary>
    public Instrument()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The first 128 entries, indices 0 to 127, match General MIDI programs 1 to 128, so index 0 is
    /// the grand piano and index 127 the gunshot. YangQin sits at index 128 and HuLuSi at index
    /// 144. Indexing with a number outside 0 to 144 throws IndexOutOfRangeException. Because the
    /// field is public, static and not readonly, any code can replace the array or change single
    /// entries, and every reader shares that change.
    /// </summary>
    public static string[] Instruments = new string[] {
                "PIANO GRD 钢琴",         "PIANO BRITE 明亮钢琴",     "PIANO ELEC 电子平台钢琴",
            "HONKY-TONK 酒吧钢琴",         "E PIANO1 电子钢琴 1",      "E PIANO2 电子钢琴 2",
            "HARPSCRD 古钢琴",              "CLAVI 克拉维娜",             "CELESTA 钢片琴",   
            "GLOCKNSPL 钟琴",               "MUSIC BOX 八音盒",            "VIBRAPHONE 振琴",   
            "MARIMBA 马林巴",              "XYLOPHONE 木琴",              "TUBULR BELLS 钟管铃",  
            "DULCIMER 德西马琴",          "HAMND ORG 手摇风琴",       "PERC ORG 打击乐风琴", 
            "ROCK ORG 摇滚风琴",            "CHURCH ORG 教堂风琴",        "REED ORG 簧风琴",   
            "ACCORDN 1 手风琴",             "HARMONICA 口琴",               "ACCORDN 2 探戈手风琴",
            "GTR NYLON 尼龙弦吉它",       "GTR STEEL 金属弦吉它",     "GTR JAZZ 爵士电子吉它", 
            "GTR CLEAN 清音电子吉它",    "GTR MUTED 弱音电子吉它",  "GTR OVRDRV 过速吉它", 
            "GTR DISTRT 失真吉它",         "GTR HRMNX 和声吉它",       "ACOU BASS 原音贝司", 
            "FINGR BASS 电子贝司",          "PICK BASS 拨弦电子贝司",    "FRETLS BASS 无弦码贝司",
            "SLAP BAS 1 击拍贝司 1",       "SLAP BAS 2 击拍贝司 2",      "SYN BASS 1 合成贝司 1",
            "SYN BASS 2 合成贝司 2",      "VIOLIN 小提琴",               "VIOLA 中提琴",    
            "CELLO 大提琴",                  "CONTRABASS 低音提琴",        "STR TREM 颤音提琴",  
            "STR PIZZ 拨奏弦乐",            "HARP 管弦竖琴",               "TIMPANI 定音鼓",    
            "STRINGS 1 弦乐合奏 1",        "STRINGS 2 弦乐合奏 2",      "STR SYN 1 合成弦乐 1", 
            "STR SYN 2 合成弦乐 2",        "CHOIR AAHS 啊声合唱",       "VOICE OOHS 噢声合唱", 
            "VOICE SYN 合成音",             "ORCH HIT 流行管弦乐",       "TRUMPT 小号",       
            "TROMBONE 长号",                  "TUBA 大号",                      "MUTE TPT 弱音小号", 
            "FR HORN 法国号",                "BRASS SECT 铜管合奏",       "BRASS SYN 1 合成铜管 1",
            "BRASS SYN 2 合成铜管 2",      "SAX SOPRANO 直管萨克斯",  "SAX ALTO 高音萨克斯", 
            "SAX TENOR 中音萨克斯",       "SAX BTONE 低音萨克斯",    "OBOE 双簧管", 
            "ENG HORN 英国管",               "BASSON 巴松",                     "CLARINET 单簧管",    
            "PICCOLO 短笛",                   "FLUTE 长笛",                       "RECORDER 古箫",    
            "PAN FLUTE 排箫",               "BOTTLE BLOWN 瓶木管",      "SHAKHACHI 洞箫",  
            "WHISTLE 哨子",                   "OCARINA 奥卡利娜",          "SQR WAVE 方波管乐", 
            "SAW TOOTH 锯齿波管乐",    "CALLIOPE 女神管乐",           "CHIFF 鸟鸣管乐",    
            "CHARANG 查兰管乐",         "VOICE LEAD 人声管乐",       "5TH LEAD 五度管乐",  
            "BASS LEAD 贝司管乐",         "NEW AGE 幻想曲",               "WARM PAD 柔和曲",  
            "POLY SYNTH 多重音合成",   "CHOIR PAD 合唱",               "BOW GLASS 弓弦",   
            "METAL PAD 金属",               "HALO PAD 环形",                   "SWEEP 刷擦",            
            "RAIN FX 雨声",                    "SNDTRK FX 电影效果",        "CRYSTAL FX 水晶", 
            "ATMOSPH FX 大气",             "BRIGHT FX 明亮",                 "GOBLIN FX 精灵", 
            "ECHO FX 回响",                 "SCI-FI FX 科幻声",             "SITAR  西塔尔琴", 
            "BANJO 班卓琴",                  "SHAMISEN 三味线",              "KOTO 日本古筝", 
            "KALIMBA 卡林巴",               "BAGPIPE 风笛",                    "FIDDLE 费得里小提琴", 
            "SHANAI 沙那",                     "TINKLE BELL 脆铃",              "AGOGO 啊蝈蝈", 
            "STEEL DRM 金属鼓",             "WOODBLK 板木鼓",               "TAIKO DRM 日本鼓", 
            "MLDY TOM 美妙通鼓",          "SYNTH DRM 合成鼓",            "REVRS CYM 混响钹", 
            "GTR NOISE 弦码杂音",          "BREATH 呼吸声",                   "SEASHORE 海浪声", 
            "BIRD TWEET 鸟鸣声",            "TELEPHONE 电话铃声",         "HELICOPTER 飞机声",
            "APPLAUSE 喝彩声",                "GUNSHOT 枪声",                   "YangQin 杨琴",
            "LuSheng 芦笙",                        "PiPa 琵琶",                           "LiuQin 柳琴",
            "YueQin 越琴",                          "DaRuan 大阮",                       "ZhonRuan 中阮",
            "GaoHu 高胡",                            "ErHu 二胡",                           "BangDi 梆笛",
            "KunDi 昆笛",                           "Xiao 萧",                                "SanXian 三弦",
            "GuZheng 古筝",                        "SuoNa 唢呐",                         "BianZhong 编钟",
            "HuLuSi 葫芦丝",
        };
}

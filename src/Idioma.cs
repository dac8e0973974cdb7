/*
 * Static lookup tables of interface text, one dictionary per screen element, each keyed by a
 * language name. Simple tables use the bare language name ("ingles" or "Español"), while the
 * grouped tables append a suffix naming the item. A caller builds the key from the current
 * language and reads the string. All fields are public, static and mutable, so every caller shares
 * the same instances.
 */
using System.Collections.Generic;
using UnityEngine;

public static class IDIOMA
{

    /// <summary>
    /// Reading with the indexer throws KeyNotFoundException for a language key not listed here, so
    /// adding a language means adding an entry to every table.
    /// </summary>
    public static Dictionary<string, string> STORE = new Dictionary<string, string> {
        { "ingles","商店"},
        {"Español", "TIENDA"},
    };

    public static Dictionary<string, string> CHANCE = new Dictionary<string, string> {
        { "ingles","每天免费得到一个宝箱！！"},
        {"Español", "¡Obten  un cofre gratis al día!"},
    };

    public static Dictionary<string, string> DAILYCOINS = new Dictionary<string, string> {
        { "ingles","每天可以得到金币"},
        {"Español", "Gana monedas diario viendo ads"},
    };

    public static Dictionary<string, string> WARNING = new Dictionary<string, string> {
        { "ingles"," "},
        {"Español", "ADVERTENCIA: Los items comprados con monedas se perderan si se desinstala la app"},
    };

    public static Dictionary<string, string> CHESTCOUNTER = new Dictionary<string, string> {
        { "ingles","距得到免费宝箱的时间还有:"},
        {"Español", "Puedes abrir otro cofre gratis en:"},
    };

    public static Dictionary<string, string> GETCOINS = new Dictionary<string, string> {
        { "ingles",""},
        {"Español", "OBTEN 8 MONEDAS GRATIS"},
    };

    public static Dictionary<string, string> WATCHADD = new Dictionary<string, string> {
        { "ingles",""},
        {"Español", "VER AD"},
    };

    /// <summary>
    /// Keys are language name plus a one-letter item code: I, P and M, so "EspañolM" gives the
    /// mystery-chest label.
    /// </summary>
    public static Dictionary<string, string> STOREMENU = new Dictionary<string, string> {
        {"inglesI","物品"},
        { "inglesP",""},
        { "inglesM","神秘宝箱"},
        {"EspañolI", "articulos"},
        {"EspañolP", "Paquetes"},
        {"EspañolM", "Cofre misterioso"},
    };

    /// <summary>
    /// Suffix codes here are local to this table, so "inglesP" means a different label here than in
    /// STOREMENU. A repeated key inside one initializer would make Add throw when the class is
    /// first used.
    /// </summary>
    public static Dictionary<string, string> BUTTONS = new Dictionary<string, string> {
        {"inglesB","打开"},
        {"inglesL","加载"},
        {"inglesS","保存"},
        {"inglesSA","分享"},
        {"inglesF","全屏"},
        {"inglesR","随机"},
        {"inglesRE","重置"},
        {"inglesON","音乐开"},
        {"inglesOFF","音乐关"},
        {"inglesLE","离开"},
        {"inglesP","开始"},
        {"EspañolB", "articulos"},
        {"EspañolL", "CARGAR"},
        {"EspañolS", "GUARDAR"},
        {"EspañolSA", "COMPARTIR"},
        {"EspañolF", "P COMPLETA"},
        {"EspañolR", "RANDOM"},
        {"EspañolRE", "REESTABLECER"},
        {"EspañolON", "MUSICA ON"},
        {"EspañolOFF", "MUSICA OFF"},
        {"EspañolLE", "SALLIR"},
        {"EspañolP", "JUGAR"}
    };

    public static Dictionary<string, string> SLOTS = new Dictionary<string, string> {
        { "ingles","SLOTS"},
        {"Español", "ESPACIOS"},
    };

    public static Dictionary<string, string> SLOTS2 = new Dictionary<string, string> {
        { "ingles","If you save over an used slot  the old version will be replaced"},
        {"Español", "Si tu guardas un personaje con el mismo nombre, el viejo será reemplazado"},
    };

    public static Dictionary<string, string> BIO = new Dictionary<string, string> {
        { "ingles","CHARACTER"},
        {"Español", "PERSONAJE"},
    };

    public static Dictionary<string, string> BIO1 = new Dictionary<string, string> {
        { "ingles","You can always modify the bio of your character"},
        {"Español", "Siempre puedes modificar la bio de tu personaje"},
    };

    /// <summary>
    /// Suffixes N, A, L, D and S select the name, age, likes, dislikes and summary labels of the
    /// character sheet.
    /// </summary>
    public static Dictionary<string, string> BIOSLOTS = new Dictionary<string, string> {
        {"inglesN","NAME"},
        {"inglesA","AGE"},
        {"inglesL","LIKES"},
        {"inglesD","DISLIKES"},
        {"inglesS","SUMMARY"},
        {"EspañolN", "NOMBRE"},
        {"EspañolA", "EDAD"},
        {"EspañolL", "GUSTOS"},
        {"EspañolD", "DISGUSTOS"},
        {"EspañolS", "RESUMEN"}
    };

}

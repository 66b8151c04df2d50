/// <summary>
/// ローカライズ.
/// </summary>
public class Localize
{
    /// <summary>
    /// 言語種別.
    /// </summary>
    public enum Language
    {
        JAPANESE,
        ENGLISH,
        MAX
    }





    #region クラス定義.

    /// <summary>
    /// 文字列一つ分.
    /// 文字列はインスペクタで設定したい時とソースコードに書きたい時がある.
    /// 使い分けたいので.
    /// </summary>
    [System.Serializable]
    public class String
    {
        /// <summary>
        /// Either text may be null; Get returns whichever field matches the current language, even
        /// if it is null.
        /// </summary>
        public string Japanese = null;
        public string English = null;

        #region 変換.

        /// <summary>
        /// 取得.
        /// </summary>
        /// <returns></returns>
        public string Get()
        {
            string tValue = null;
            // The current language is read on every call, so a stored String follows later
            // SetLanguage changes. A language with no case here, such as MAX, gives null.
            switch (Localize.GetLanguage())
            {
                case Language.JAPANESE: tValue = Japanese; break;
                case Language.ENGLISH: tValue = English; break;
            }
            return tValue;
        }
        
        #endregion

        #region public 関数.

        /// <summary>
        /// 文字列化.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Get();
        }
        
        #endregion

        #region operator オーバーロード.

        /// <summary>
        /// Lets a String be used where a string is expected. A null String converts to null instead
        /// of throwing.
        /// </summary>
        public static implicit operator string(String iValue)
        {
            return (iValue != null) ? iValue.Get() : null;
        }
        
        #endregion
    };
    #endregion
    #region static private 変数.

    /// <summary>
    /// Japanese is the language until SetLanguage is called; GameData.Load also uses JAPANESE as
    /// its default.
    /// </summary>
    private static Language sLanguage = Language.JAPANESE;

    #endregion

    #region static public 関数.

    #region getter / setter.

    /// <summary>
    /// 言語を取得する.
    /// </summary>
    /// <returns></returns>
    public static Language GetLanguage(){    return sLanguage;  }
    /// <summary>
    /// 言語を設定する.
    /// </summary>
    /// <param name="iLanguage"></param>
    public static void SetLanguage(string iLanguage){  SetLanguage((Language)System.Enum.Parse(typeof(Language), iLanguage));  }
    /// <summary>
    /// 言語を設定する.
    /// </summary>
    /// <param name="iLanguage"></param>
    public static void SetLanguage(Language iLanguage)
    {
        // After the language changes, every screen is refreshed through UI_Manager.UpdateStatusAll
        // so visible text switches at once.
        sLanguage = iLanguage;

        //言語変更に合わせて画面を再表示.
        UI_Manager.UpdateStatusAll();
    }

    #endregion

    #endregion
}

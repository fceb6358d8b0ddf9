/*
 * Default settings and the positions of fields inside a parsed message.
 */
namespace CustomerScreen {
    public static class Constants {
        public static int DEF_LOCAL_PORT = 21927;
        public static int DEF_SCREEN_INDEX = 1;
        public static int DEF_LOG_ACTIVE = 0;
        public static string DEF_TEXT_NEWLINE = "[_NEWLINE_]";
    }

    /// <summary>
    /// Indexes into the array from DataParser.GetParams, where index 0 is the first field after the
    /// command character; the item and summary groups start at 1.
    /// </summary>
    public static class Params_ItemsAdd {
        public static int QUANTITY = 1;
        public static int DESCRIPTION = 2;
        public static int AMOUNT = 3;
        public static int ID = 4;
        public static int REFID = 5;
    }

    public static class Params_ItemsEdit {
        public static int ID = 1;
        public static int QUANTITY = 2;
        public static int DESCRIPTION = 3;
        public static int AMOUNT = 4;
    }

    public static class Params_ItemsDel {
        public static int ID = 1;
    }

    /// <summary>
    /// Text parameters start at 0, so the content is the first field.
    /// </summary>
    public static class Params_Text {
        public static int CONTENT = 0;
        public static int FONTNAME = 1;
        public static int FONTSIZE = 2;
        public static int FONTCOLOR = 3;
        public static int FONTSTYLE = 4;
        public static int BGCOLOR = 5;
    }

    /// <summary>
    /// Positions of the four font style flags.
    /// </summary>
    public static class Params_TextFS {
        public static int BOLD = 0;
        public static int ITALIC = 1;
        public static int UNDERLINE = 2;
        public static int STRIKEOUT = 3;
    }

    public static class Params_SummaryAdd {
        public static int DESCRIPTION = 1;
        public static int AMOUNT = 2;
    }
}

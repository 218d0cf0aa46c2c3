namespace MySql.Improver
{
    public static class Global
    {
        ///<Summary>
        /// Used for holding the version of the program
        ///</Summary>
        public static string version = "2.0";
    }
}

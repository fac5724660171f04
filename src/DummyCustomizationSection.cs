namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>
    /// A section that stands for no file: the command list gives the toolbar and ribbon controls
    /// one each ("TOOLBARCONTROL", "RIBBONCONTROL"). Its menu group name is the name it was made
    /// with, so UidPair finds two dummies of one name equal.
    /// </summary>
    internal class DummyCustomizationSection : CustomizationSection
    {
        private string mName;

        internal DummyCustomizationSection(string name)
        {
            mName = name;
        }

        public override string MenuGroupName
        {
            get { return mName; }
        }
    }
}

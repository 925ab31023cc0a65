namespace Caltalix.Ucprobe.Infrastructure.View.Screen
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    using Caltalix.Ucprobe.Infrastructure.Model.AppServices.Modules;
    using static Caltalix.Ucprobe.Infrastructure.Model.Definitions;

    /// <summary>
    /// Defines the <see cref="IWindowDispatcher" />.
    /// </summary>
    public abstract class IWindowDispatcher : ScreensServices
    {
        #region common members

        /// <summary>
        /// Gets or sets the SelectedScreenType.
        /// </summary>
        public ScreenType SelectedScreenType { get; set; }

        /// <summary>
        /// Gets or sets the SelectedScreenId.
        /// </summary>
        public string SelectedScreenId { get; set; }

        /// <summary>
        /// Gets or sets the UserScreens.
        /// </summary>
        public List<UserScreen> UserScreens { get; set; }

        #endregion

        /// <summary>
        /// Defines the <see cref="IWindowDispatcher" />.
        /// </summary>
        protected IWindowDispatcher() => UserScreens = new List<UserScreen>();

        /// <summary>
        /// The InitModule.
        /// </summary>
        public override abstract void InitModule();

        /// <summary>
        /// The AddScreen.
        /// </summary>
        /// <param name="type">The <see cref="ScreenType"/>.</param>
        /// <param name="screenHeader">The <see cref="string"/>.</param>
        /// <param name="screenProperties">The <see cref="XElement"/>.</param>
        /// <returns>The <see cref="UserScreen"/>.</returns>
        public override abstract UserScreen AddScreen(ScreenType type, string screenHeader = null, XElement screenProperties = null);

        /// <summary>
        /// The GetExportedScreenData.
        /// </summary>
        /// <param name="screenId">The <see cref="string"/>.</param>
        /// <param name="fileName">The <see cref="string"/>.</param>
        /// <param name="isSaveAsCall">The <see cref="bool"/>.</param>
        /// <returns>The <see cref="XElement"/>.</returns>
        public abstract XElement GetExportedScreenData(string screenId, string fileName, bool isSaveAsCall);

        /// <summary>
        /// The Load_ScreenObjects.
        /// </summary>
        /// <param name="newScreenId">The <see cref="string"/>.</param>
        /// <param name="connXML">The <see cref="IEnumerable{XElement}"/>.</param>
        /// <param name="nodeRelations">The <see cref="Dictionary{string, string}"/>.</param>
        /// <param name="operation">The <see cref="PersistanceOperation"/>.</param>
        public abstract void Load_ScreenObjects(string newScreenId, IEnumerable<XElement> connXML, Dictionary<string, string> nodeRelations, PersistanceOperation operation);
    }
}

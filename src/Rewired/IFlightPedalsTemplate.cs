using Rewired.Utils;
using Rewired.Utils.Interfaces;

namespace Rewired {
    /// <summary>
    /// A Flight Pedals Controller Template with all elements set.
    /// </summary>
    public interface IFlightPedalsTemplate : IControllerTemplate {

        // Axes

        /// <summary>
        /// Left pedal axis interface.
        /// </summary>
        IControllerTemplateAxis leftPedal { get; }

        /// <summary>
        /// Right axis interface.
        /// </summary>
        IControllerTemplateAxis rightPedal { get; }

        /// <summary>
        /// Slide axis interface.
        /// </summary>
        IControllerTemplateAxis slide { get; }
    }
}

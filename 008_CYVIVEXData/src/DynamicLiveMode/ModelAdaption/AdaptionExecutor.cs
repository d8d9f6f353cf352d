/*
 * Abstract base for adaption step executors. Each subclass names the step type it handles and
 * processes steps from a shared list over an open SQL connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CYVIVEX.Data.DynamicLiveMode.Planning.DTO;

namespace CYVIVEX.Data.DynamicLiveMode.ModelAdaption
{
    public abstract class AdaptionExecutor
    {
        public AdaptionExecutor(DatabaseAdaptionManager adaptionManager)
        {
            AdaptionManager = adaptionManager;
        }

        #region Properties

        protected DatabaseAdaptionManager AdaptionManager { get; set; }

        #endregion Properties

        #region Methods

        public abstract Type GetProcessibleStepType();

        /// <summary>
        /// Takes the whole step list and a position, not a single step, so an implementation can
        /// read other steps; each subclass defines the returned int.
        /// </summary>
        public abstract int ProcessAdaptionStep(List<AdaptionStep> adaptionSteps, int currentIndex, SqlConnection connection);

        #endregion Methods
    }
}

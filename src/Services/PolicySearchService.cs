/*
 * Runs a policy search for one test case through HTestCase.FindPolicies while the progress
 * simulation is shown. The simulation is stopped in finally, and the final status message reports
 * how many policies were found.
 */
using LDDC.Helpers;
using LDDC.Services.Interfaces;
using LDDC.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LDDC.Services
{
    public class PolicySearchService
    {
        #region FIELDS
        private readonly IStatusDisplayService displayService;
        #endregion

        #region CONSTRUCTORS
        public PolicySearchService(IStatusDisplayService displayService)
        {
            this.displayService = displayService;
        }
        #endregion

        #region METHODS
        public IEnumerable<string> SearchPoliciesByTestCase(TestCase testCase)
        {
            displayService.DisplayStatusMessage($"Searching policies...");
            displayService.StartDisplayingProgressSimulation(200);

            // Declared outside the try so finally can read it; it stays 0 if the search throws.
            var foundPoliciesCount = 0;
            try
            {
                var policies = HTestCase.FindPolicies(testCase);
                // Count() walks the result here so the final message can report its size before
                // the sequence is returned.
                foundPoliciesCount = policies.Count();

                return policies;
            }
            catch (Exception)
            {
                displayService.DisplayStatusMessage(string.Empty);
                displayService.DisplayStatusMessage("Exception occured!");
                throw;
            }
            finally
            {
                displayService.StopDisplayingProgressSimulation();
                displayService.DisplayStatusMessage($"Done! Found {foundPoliciesCount} policies.");
            }
        }
        #endregion
    }
}

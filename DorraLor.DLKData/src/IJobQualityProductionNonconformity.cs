namespace DorraLor.DLKData
{
    /// <summary>
    /// Representing an interface of the production quality nonconformity model
    /// </summary>
    public interface IJobQualityProductionNonconformity : IJobQualityNonconformity
    {
        /// <summary>
        /// Gets the collection solution's.
        /// </summary>
        /// <value>
        /// The solutions.
        /// </value>
        JobQualityProductionNonconformitySolutionCollection Solutions { get; }
        /// <summary>
        /// Gets the count of solutions.
        /// </summary>
        /// <value>
        /// The solutions count.
        /// </value>
        int SolutionsCount { get; }

        /// <summary>
        /// Saves this quality nonconformity model.
        /// </summary>
        void Save();
        /// <summary>
        /// Deletes this quality nonconformity model.
        /// </summary>
        void Delete();

        /// <summary>
        /// Adds the nonconformity solution associated.
        /// </summary>
        /// <param name="solution">The solution.</param>
        void AddSolution(IJobQualityProductionNonconformitySolution solution);
        /// <summary>
        /// Adds the nonconformity's collection solution associated.
        /// </summary>
        /// <param name="solutionCollection">The solution's collection.</param>
        void AddSolution(System.Collections.Generic.IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection);

        /// <summary>
        /// Removes all nonconformity solution associated.
        /// </summary>
        void RemoveSolution();
        /// <summary>
        /// Removes the specified nonconformity solution.
        /// </summary>
        /// <param name="solution">The solution.</param>
        void RemoveSolution(IJobQualityProductionNonconformitySolution solution);
        /// <summary>
        /// Removes the specified nonconformity's collection solution.
        /// </summary>
        /// <param name="solutionCollection">The solution's collection.</param>
        void RemoveSolution(System.Collections.Generic.IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection);
    }
}

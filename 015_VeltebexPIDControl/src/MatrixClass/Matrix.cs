/*
 * Solves square linear systems for the polynomial fit. Elimination works on copies of both
 * matrices: it reduces the left one to upper-triangular form and applies every row operation to
 * the right one as well. Back substitution then reads the solution one column at a time, so
 * several right-hand sides share a single elimination.
 */
using System;

namespace MatrixClass
{
    /// <summary>
    /// Matrix routines the tuning's polynomial fit needs.
    /// </summary>
    public static class Matrix
    {
        /// <summary>
        /// Solves A·X = B by Gaussian elimination with partial pivoting. A is n×n, B is n×m; the
        /// result is n×m. A and B are left unchanged.
        /// </summary>
        public static double[,] SolveLinear(double[,] a, double[,] b)
        {
            int n = a.GetLength(0);
            int m = b.GetLength(1);
            if (a.GetLength(1) != n || b.GetLength(0) != n)
                throw new ArgumentException("The matrices' sizes do not fit.");

            double[,] left = (double[,])a.Clone();
            double[,] right = (double[,])b.Clone();

            for (int col = 0; col < n; col++)
            {
                // Partial pivoting: the row with the largest magnitude in this column becomes the
                // pivot, which keeps every factor below it at most 1 in size. For example, column
                // values 0.001 and 4 pick the row holding 4.
                int pivot = col;
                for (int row = col + 1; row < n; row++)
                {
                    if (Math.Abs(left[row, col]) > Math.Abs(left[pivot, col]))
                        pivot = row;
                }
                // The pivot is the largest remaining entry, so an exact zero here means the whole
                // column from the diagonal down is zero.
                if (left[pivot, col] == 0)
                    throw new InvalidOperationException("The matrix is singular.");
                if (pivot != col)
                {
                    SwapRows(left, pivot, col);
                    SwapRows(right, pivot, col);
                }
                for (int row = col + 1; row < n; row++)
                {
                    double factor = left[row, col] / left[col, col];
                    // A row that is already zero in this column needs no update.
                    if (factor == 0)
                        continue;
                    for (int k = col; k < n; k++)
                        left[row, k] -= factor * left[col, k];
                    for (int k = 0; k < m; k++)
                        right[row, k] -= factor * right[col, k];
                }
            }

            double[,] x = new double[n, m];
            for (int k = 0; k < m; k++)
            {
                // Back substitution runs from the last row up, and each x uses the values below
                // it, which are already solved. With rows [2 1 | 5] and [0 3 | 6], x1 = 6/3 = 2
                // and x0 = (5 - 1·2)/2 = 1.5.
                for (int row = n - 1; row >= 0; row--)
                {
                    double sum = right[row, k];
                    for (int j = row + 1; j < n; j++)
                        sum -= left[row, j] * x[j, k];
                    x[row, k] = sum / left[row, row];
                }
            }
            return x;
        }

        private static void SwapRows(double[,] matrix, int first, int second)
        {
            for (int k = 0; k < matrix.GetLength(1); k++)
            {
                double temp = matrix[first, k];
                matrix[first, k] = matrix[second, k];
                matrix[second, k] = temp;
            }
        }
    }
}

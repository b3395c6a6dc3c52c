/*
 * Stand-in for libClosePolygon.so, the native polygon closer (Ceres based) that
 * Zalvalix.Ceres.Wrapper calls through CeresSolverWrapper.ClosePolygonAnglesOpt.
 * The original library is not to be had; this one closes the polygon for real:
 * it finds the smallest angle corrections theta[i] (radians, counter-clockwise about Z)
 * in the least-squares sense, so that the rotated line vectors add up to zero. When the
 * last line is not measured, its length is free as well (it comes back as lastLineScale), so the
 * angles only take what the length cannot close.
 * Cost is reported as Ceres does: half the sum of the squared residuals.
 */
#include <math.h>
#include <stddef.h>

typedef struct
{
    float X;
    float Y;
} Vector2;

#define MAX_ITERATIONS 100
/* The length of a computed last line is free: its scale carries only this tiny weight, so the
 * angles are corrected only as far as the scale cannot close the gap. */
#define SCALE_WEIGHT 1e-3

/* Sum of the rotated (and for the last line scaled) vectors: the gap that is left open. */
static void closure_gap(const Vector2 *lines, unsigned int n, const double *theta, double scale,
                        double *gx, double *gy)
{
    *gx = 0;
    *gy = 0;
    for (unsigned int i = 0; i < n; i++)
    {
        double c = cos(theta[i]), s = sin(theta[i]);
        double f = (i == n - 1) ? scale : 1.0;
        *gx += f * (c * lines[i].X - s * lines[i].Y);
        *gy += f * (s * lines[i].X + c * lines[i].Y);
    }
}

void ClosePolygonAnglesOpt(const Vector2 *lines, unsigned int lineCount, int lastLineMeasured,
                           double *lastLineScale, double *finalCost, double *thetas)
{
    unsigned int n = lineCount;
    double scaleVar = 0; /* lastLineScale - 1, a free variable only when the last line is computed */
    double gx, gy;

    for (unsigned int i = 0; i < n; i++)
        thetas[i] = 0;

    if (n < 2)
    {
        *lastLineScale = 1;
        *finalCost = 0;
        return;
    }

    /* Minimum-norm Gauss-Newton: linearise the closure constraint g(x) = 0 around x and take the
     * smallest x that satisfies it, x' = J^T (J J^T)^-1 (J x - g(x)); J is 2 x (n [+1]). */
    for (int iteration = 0; iteration < MAX_ITERATIONS; iteration++)
    {
        double scale = 1.0 + scaleVar;
        double a = 0, b = 0, d = 0; /* J J^T = [a b; b d] */
        double jxX = 0, jxY = 0;    /* J x */
        closure_gap(lines, n, thetas, scale, &gx, &gy);

        for (unsigned int i = 0; i < n; i++)
        {
            double c = cos(thetas[i]), s = sin(thetas[i]);
            double f = (i == n - 1) ? scale : 1.0;
            double rx = f * (c * lines[i].X - s * lines[i].Y);
            double ry = f * (s * lines[i].X + c * lines[i].Y);
            /* d(rotated vector)/d(theta) is the vector turned by 90 degrees */
            double jx = -ry, jy = rx;
            a += jx * jx;
            b += jx * jy;
            d += jy * jy;
            jxX += jx * thetas[i];
            jxY += jy * thetas[i];
        }
        if (!lastLineMeasured)
        {
            double c = cos(thetas[n - 1]), s = sin(thetas[n - 1]);
            /* column of the weighted variable SCALE_WEIGHT * scaleVar */
            double jx = (c * lines[n - 1].X - s * lines[n - 1].Y) / SCALE_WEIGHT;
            double jy = (s * lines[n - 1].X + c * lines[n - 1].Y) / SCALE_WEIGHT;
            a += jx * jx;
            b += jx * jy;
            d += jy * jy;
            jxX += jx * SCALE_WEIGHT * scaleVar;
            jxY += jy * SCALE_WEIGHT * scaleVar;
        }

        /* a tiny ridge keeps the 2x2 system solvable when all lines are parallel */
        double ridge = 1e-15 * (a + d) + 1e-30;
        a += ridge;
        d += ridge;
        double det = a * d - b * b;
        double rX = jxX - gx, rY = jxY - gy;
        double lX = (d * rX - b * rY) / det;
        double lY = (a * rY - b * rX) / det;

        double change = 0;
        double nextScaleVar = scaleVar;
        if (!lastLineMeasured)
        {
            double c = cos(thetas[n - 1]), s = sin(thetas[n - 1]);
            double jx = c * lines[n - 1].X - s * lines[n - 1].Y;
            double jy = s * lines[n - 1].X + c * lines[n - 1].Y;
            nextScaleVar = (jx * lX + jy * lY) / (SCALE_WEIGHT * SCALE_WEIGHT);
        }
        for (unsigned int i = 0; i < n; i++)
        {
            double c = cos(thetas[i]), s = sin(thetas[i]);
            double f = (i == n - 1) ? scale : 1.0;
            double rx = f * (c * lines[i].X - s * lines[i].Y);
            double ry = f * (s * lines[i].X + c * lines[i].Y);
            double next = -ry * lX + rx * lY;
            if (isnan(next))
                goto done;
            change += (next - thetas[i]) * (next - thetas[i]);
            thetas[i] = next;
        }
        if (nextScaleVar != scaleVar)
        {
            change += (nextScaleVar - scaleVar) * (nextScaleVar - scaleVar);
            scaleVar = nextScaleVar;
        }
        if (change < 1e-24)
            break;
    }

done:
    closure_gap(lines, n, thetas, 1.0 + scaleVar, &gx, &gy);
    double sum = gx * gx + gy * gy + SCALE_WEIGHT * SCALE_WEIGHT * scaleVar * scaleVar;
    for (unsigned int i = 0; i < n; i++)
        sum += thetas[i] * thetas[i];
    *lastLineScale = 1.0 + scaleVar;
    *finalCost = 0.5 * sum;
}

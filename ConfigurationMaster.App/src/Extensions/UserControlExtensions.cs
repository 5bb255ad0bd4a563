using Avalonia.Controls;
using ConfigurationMaster.App.Exceptions;
using Avalonia;
using Avalonia.Media.Imaging;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;

namespace ConfigurationMaster.App.Extensions;

public static class UserControlExtensions
{
    internal static T GetDataContext<T>(this UserControl userControl)
        where T : class
    {
        // nameof(T) yields the literal "T", not the requested type's name.
        return userControl.DataContext as T
               ?? throw new FailedToGetDataContextException(nameof(T));
    }

    internal static T GetControl<T>(
        this object? sender)
        where T : class, new()
    {
        // A sender that is not a T gives a fresh default instance instead of null, so callers
        // never see a null.
        return sender as T
               ?? new T();
    }
    
    internal static Rect GetBounds(this object? sender)
    {
        return sender?.GetControl<Control>()
                   .Bounds ?? new Rect();
    }

    /// <summary>
    /// Captures each control in turn, which has to happen on the UI thread, then stacks the
    /// captures into one image with the text lines on top. The per-control bitmaps are always
    /// disposed; if composing fails, or nothing could be captured, the result is null.
    /// </summary>
    public static async Task<RenderTargetBitmap?> RenderToBitmap(this List<Control> userControls, List<string> additionalInfo)
    {
        List<RenderTargetBitmap> bitmaps = new();
        foreach (Control control in userControls)
        {
            RenderTargetBitmap? bitmap = await control.GetControlBitmap();

            if (bitmap is not null)
            {
                bitmaps.Add(bitmap);
            }
        }

        try
        {
            return CombineVertically(bitmaps, additionalInfo);
        }
        catch
        {
            return null;
        }
        finally
        {
            bitmaps.ForEach(b => b.Dispose());
        }
    }

    private static RenderTargetBitmap? CombineVertically(IList<RenderTargetBitmap> bitmaps, List<string> additionalInfo)
    {
        if (bitmaps == null || bitmaps.Count == 0)
            return null;

        // 1) 캡처된 컨트롤 중 가장 넓은 가로 폭(픽셀 기준)
        int contentWidth = bitmaps.Max(bmp => bmp.PixelSize.Width);

        // 2) 캡처된 컨트롤들의 세로 픽셀 합
        int contentTotalHeight = bitmaps.Sum(bmp => bmp.PixelSize.Height);
        
        // Each text line takes 24px, plus 50px of spacing: 25px after the text and 25px toward the
        // bottom margin. For example, 3 lines add 122px.
        int additionalInfoHeight = (additionalInfo.Count > 0 ? additionalInfo.Count * 24 + 50 : 0);

        // 3) 좌우 상하 여백 100픽셀 확보
        int newWidth = contentWidth + 100;
        // The 100px covers the 50px top and 50px bottom margins; the width likewise gets 50px on
        // each side.
        int newHeight = contentTotalHeight + 100 + additionalInfoHeight;

        // 4) 새로운 RenderTargetBitmap 생성
        var finalBitmap = new RenderTargetBitmap(
            new PixelSize(newWidth, newHeight),
            new Vector(96, 96)
        );

        try
        {

        // 5) DrawingContext에 그리기
        using var ctx = finalBitmap.CreateDrawingContext(false);
        
        // 5-1) 새 파일 배경 흰색으로 채우기
        ctx.FillRectangle(Brushes.White, new Rect(0, 0, newWidth, newHeight));
        
        // 5-2) currentY를 50px(위 여백)으로 초기화
        double currentY = 50;
        
        // 5-3) 추가 정보(additionalInfo) 그리기
        if (additionalInfo.Count > 0)
        {
            // 글꼴(텍스트) 설정: 필요에 따라 변경 가능
            var typeface = new Typeface("Arial", FontStyle.Normal, FontWeight.Normal, FontStretch.Normal);
            var brush = Brushes.Black;

            // 추가 정보 문자열을 한 줄씩 출력
            foreach (var info in additionalInfo)
            {
                // FormattedText 생성 (CultureInfo는 현재 기본 CultureInfo 사용)
                var formattedText = new FormattedText(
                    info,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    /* fontSize: */ 20,
                    brush
                );

                // DrawText(formattedText, Point)로 좌상단 (x=50, y=currentY) 위치에 그리기
                ctx.DrawText(formattedText, new Point(50, currentY));

                // 줄 간격만큼 currentY 증가 (줄 간격 24px)
                currentY += 24;
            }
            
            //currentY를 25px만큼 증가하여 컨트롤 캡처본의 시작점으로 배치
            currentY += 25;
        }
        
        // 5-5) 캡처된 컨트롤들 차례로 배치
        foreach (var bmp in bitmaps)
        {
            var bSize = bmp.PixelSize;
            // Centers narrower captures within the widest one, inside the 50px left margin.
            double xPosition = 50 + ((contentWidth - bSize.Width) / 2.0);

            // 5-4-2) 해당 비트맵 그림
            ctx.DrawImage(
                bmp,
                new Rect(0, 0, bSize.Width, bSize.Height),
                new Rect(xPosition, currentY, bSize.Width, bSize.Height)
            );

            currentY += bSize.Height;
        }

        return finalBitmap;
        }
        catch
        {
            finalBitmap.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Lays the control out at its full size so scrolled content is not clipped, then waits one
    /// render pass before rendering at 1.3 times the screen scaling for sharper text. A control
    /// that is not attached to a TopLevel gives null.
    /// </summary>
    private static async Task<RenderTargetBitmap?> GetControlBitmap(this Control control)
    {
        if (control == null) return null;

        // 만약 콘텐트가 ScrollViewer로 감싸진 경우, 내부 컨트롤을 대상으로 함
        var target = (control is ScrollViewer sv && sv.Content is Control c) ? c : control;

        // TopLevel을 타겟의 VisualRoot에서 가져옴
        if (target.GetVisualRoot() is not TopLevel topLevel)
            return null;

        // ScrollViewer라면 전체 콘텐츠 크기를 Extent로 사용
        Size fullSize = (control is ScrollViewer scroll) ? scroll.Extent : target.Bounds.Size;
        // Measure & arrange with full size so that content is not clipped
        target.Measure(fullSize);
        target.Arrange(new Rect(fullSize));

#pragma warning disable AVP2002
        target.InvalidateVisual();
#pragma warning restore AVP2002

        // The empty action at Render priority lets pending layout and render work run before the
        // capture.
        await Dispatcher.UIThread.InvokeAsync(() =>
        {
            // Wait for layout & render updates
        }, DispatcherPriority.Render);
        
        // 텍스트 선명도를 위해 렌더링 해상도를 높임
        double scale = topLevel.RenderScaling * 1.3; // or another factor like 1.5-2.0 for higher detail

        var pixelSize = new PixelSize(
            (int)Math.Ceiling(fullSize.Width * scale),
            (int)Math.Ceiling(fullSize.Height * scale)
        );

        var bitmap = new RenderTargetBitmap(
            pixelSize,
            new Vector(96 * scale, 96 * scale)
        );

        try
        {
            // Render 메서드가 UI 스레드에서 호출되도록 보장
            await Dispatcher.UIThread.InvokeAsync(() =>
            {
            }, DispatcherPriority.Render);
            bitmap.Render(target);
            return bitmap;
        }
        catch
        {
            bitmap.Dispose();
            return null;
        }
    }
    
    
    /// <summary>
    /// Depth-first, lazy walk over visual descendants; the parent itself is never included.
    /// Descendants of controls that do not match are still searched.
    /// </summary>
    public static IEnumerable<T> FindChildControls<T>(
        this Control parent,
        Func<T, bool>? predicate = null)
        where T : Control
    {
        var visuals = parent.GetVisualChildren();

        foreach (var visual in visuals)
        {
            if (visual is Control control)
            {
                // 1) control이 T 타입이라면 결과에 포함
                if (control is T typedControl && (predicate == null || predicate(typedControl)))
                {
                    yield return typedControl;
                }
                foreach (var grandChild in control.FindChildControls(predicate))
                {
                    yield return grandChild;
                }
            }
        }
    }
}

using Avalonia;

namespace ConfigurationMaster.App.Constants
{
    /// <summary>
    /// UI 컨트롤 관련 상수들을 모아놓은 정적 클래스입니다.
    /// </summary>
    public static class ControlConstants
    {
        /// <summary>
        /// 메인 콘텐츠의 상하좌우 여백 두께
        /// </summary>
        public static Thickness MainContentPadding = new(10, 10, 10, 0);
        
        /// <summary>
        /// 메인 콘텐츠의 테두리 두께
        /// </summary>
        public static Thickness MainContentBorderThickness = new(1, 0, 1, 0);
    }
}

/// <summary>
/// 派系面板傳入的委派 給台車用
/// </summary>
public delegate void TrainClick();

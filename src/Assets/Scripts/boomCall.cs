/// <summary>
/// Holds three untyped values a, b and c, set together by the constructor and read as public
/// fields.
/// </summary>
public class boomCall
{
	public object a;
	public object c;
	public object b;
	public boomCall(object a,object b,object c)
	{
		this.a=a;
		this.b=b;
		this.c=c;
	}
}

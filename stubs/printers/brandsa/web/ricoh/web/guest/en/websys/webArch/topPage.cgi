<html><head><title>Web Image Monitor</title></head><body>
<table class="toner">
<tr><td>Black</td><td><img class="bar" src="/images/deviceStTnBarK.gif" width="72" height="10"></td></tr>
<tr><td>Cyan</td><td><img class="bar" src="/images/deviceStTnBarC.gif" width="8" height="10"></td></tr>
<tr><td>Magenta</td><td><img class="bar" src="/images/deviceStTnBarM.gif" width="160" height="10"></td></tr>
<tr><td>Yellow</td><td><img class="bar" src="/images/deviceStTnBarY.gif" width="112" height="10"></td></tr>
</table>
</body></html>

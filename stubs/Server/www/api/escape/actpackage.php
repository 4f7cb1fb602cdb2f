<!DOCTYPE html>
<html>
<head><meta charset="utf-8"><meta name="viewport" content="width=device-width"><title>actpackage</title></head>
<body style="margin:0"><div id="actpackage"></div></body>
</html>
